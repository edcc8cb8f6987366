/*
 * Lists service log rows with their media name, newest first, for a day range given by DTB and
 * DTE, each defaulting to today. Optional LTP and RES values hold comma-separated lists that
 * BindList expands into bind variables for IN filters on LogType and ResultString. Page_Load
 * leaves the reader open in m_sqlDR, and Page_Unload closes the connection.
 */
namespace PELMERIO.ASPX.ServiceLog
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// ServiceLogR の概要の説明です。
	/// </summary>
	public class ServiceLogR : System.Web.UI.Page
	{
		#region メンバー変数
		// データベースアクセスオブジェクト
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		/// <summary>
		/// Public and still open when Page_Load returns.
		/// </summary>
		public OracleDataReader		m_sqlDR;
		#endregion

		#region メンバー変数
		private string	m_strDateBegin;
		private string	m_strDateEnd;
		private string	m_strLogType;
		private string	m_strResult;
		#endregion

		#region ページ
		/// <summary>
		/// ページロード
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// データベース接続
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// 初期化
			m_strDateBegin	= Request["DTB"];
			// Only blank input is replaced; a non-blank value is kept untrimmed and must be
			// yyyy/MM/dd for to_date, and the range runs from the start of the first day to
			// 23:59:59 of the last.
			if (m_strDateBegin == null || m_strDateBegin.Trim() == "")
				m_strDateBegin	= DateTime.Today.ToString("yyyy/MM/dd");
			m_strDateEnd	= Request["DTE"];
			if (m_strDateEnd == null || m_strDateEnd.Trim() == "")
				m_strDateEnd	= DateTime.Today.ToString("yyyy/MM/dd");
			m_strLogType	= Request["LTP"];
			if (m_strLogType == null || m_strLogType.Trim() == "")
				m_strLogType	= "";
			m_strResult		= Request["RES"];
			if (m_strResult == null || m_strResult.Trim() == "")
				m_strResult		= "";

			// SQL 設定
			string strSQL	= "select t1.*,t2.MediaName "
							+ " from tServiceLog t1 "
							+ " left join mMedia t2 "
							+ " on t1.NewsID=t2.NewsID "
							+ " and t1.MediaID=t2.MediaID "
							+ " where LogTime between to_date(:DateBegin || ' 00:00:00', 'yyyy/mm/dd hh24:mi:ss') "
							+ " and to_date(:DateEnd || ' 23:59:59','yyyy/mm/dd hh24:mi:ss')";

			// Both BindList calls share arParams, so parameter names keep counting across them,
			// for example LogType0 and LogType1 followed by Result2.
			ArrayList	arParams	= new ArrayList();
			if (m_strLogType != "")
				strSQL	+= " and LogType in (" + BindList(arParams, "LogType", m_strLogType) + ") ";

			if (m_strResult != "")
				strSQL	+= " and ResultString in (" + BindList(arParams, "Result", m_strResult) + ") ";

			strSQL	+= " order by LogTime desc ";

			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("DateBegin", m_strDateBegin));
			m_sqlCmd.Parameters.Add(new OracleParameter("DateEnd", m_strDateEnd));
			foreach (OracleParameter oParam in arParams)
				m_sqlCmd.Parameters.Add(oParam);
			m_sqlDR					= m_sqlCmd.ExecuteReader();
		}
		/// <summary>
		/// カンマ区切りの値をバインド変数に展開
		/// </summary>
		private static string BindList(ArrayList p_arParams, string p_strPrefix, string p_strList)
		{
			// Splits on commas outside single quotes; a quote toggles the state and stays in the
			// item, so 'a,b' and 'it''s' each remain one item.
			ArrayList	arItems	= new ArrayList();
			string	strItem	= "";
			bool	bQuote	= false;
			foreach (char c in ("" + p_strList))
			{
				if (c == '\'') bQuote = !bQuote;
				if (c == ',' && !bQuote)
				{
					arItems.Add(strItem);
					strItem	= "";
				}
				else
					strItem	+= c;
			}
			// The last item has no trailing comma, so it is added after the loop.
			arItems.Add(strItem);

			string	strNames	= "";
			foreach (string strRaw in arItems)
			{
				string	strValue	= strRaw.Trim();
				// Blank items are skipped; if none is left the method returns an empty string.
				if (strValue == "") continue;
				string	strName	= p_strPrefix + p_arParams.Count;
				object	oValue;
				decimal	dValue;
				// A quoted item binds as text with the outer quotes removed and doubled quotes
				// undone. An unquoted item that parses as an invariant-culture number binds as
				// decimal, so 12 becomes 12m. Anything else binds as the raw text.
				if (strValue.Length >= 2 && strValue[0] == '\'' && strValue[strValue.Length - 1] == '\'')
					oValue	= strValue.Substring(1, strValue.Length - 2).Replace("''", "'");
				else if (decimal.TryParse(strValue, NumberStyles.Number, CultureInfo.InvariantCulture, out dValue))
					oValue	= dValue;
				else
					oValue	= strValue;
				p_arParams.Add(new OracleParameter(strName, oValue));
				if (strNames != "") strNames += ",";
				strNames	+= ":" + strName;
			}
			return strNames;
		}
		/// <summary>
		/// ページアンロード
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// データベースクローズ
			m_sqlConn.Close();
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load   += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
