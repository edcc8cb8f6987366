/*
 * Fetches the schedule of one or more media and sections over a date range into m_dtViewSchedule,
 * one row per page section with its count of ProcessID 'A' pages. Page_Load fills MediaGroup,
 * SectionGroup and EditionID from constants when missing, and the dates from today and seven days
 * later, then calls LoadData. Media and section lists are comma-separated, and BindList turns each
 * item into its own bind variable. LoadInitialData builds the joined media names and the
 * single-media flag from the same media list.
 */
namespace PELMERIO.ASPX.ViewSchedule
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Globalization;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// ScheduleFindR の概要の説明です。
	/// </summary>
	public class ScheduleFindR : System.Web.UI.Page
	{
		#region メンバー変数
		// データベースアクセスオブジェクト
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;
		#endregion

		#region メンバー変数
		public string	m_strNewsID;
		public string	m_strMediaGroup;
		private string	m_strDateBegin;
		private string	m_strDateEnd;
		public string	m_strSectionGroup;

		private string	m_strEditionID;
		
		public string	m_strMediaNames;
		/// <summary>
		/// True when at most one media row was read, including none.
		/// </summary>
		public bool		m_bIsSingleMedia;
		public DataTable	m_dtViewSchedule;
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
			m_strNewsID		= Request["NewsID"];
			m_strMediaGroup	= Request["MediaGroup"];
			if (m_strMediaGroup == null || m_strMediaGroup == "")
				m_strMediaGroup = Constants.IDS_MEDIAGROUP;

			m_strSectionGroup	= Request["SectionGroup"];
			if (m_strSectionGroup == null || m_strSectionGroup == "")
				m_strSectionGroup= Constants.IDS_SECTIONGROUP;
			else
				while (m_strSectionGroup.IndexOf(" ") > -1)
					m_strSectionGroup = m_strSectionGroup.Replace(" ", ",");
			
			m_strEditionID		= Request["EditionID"];
			if (m_strEditionID == null || m_strEditionID == "")
				m_strEditionID = Constants.IDS_EDITIONID;

			m_strDateBegin		= Request["DateBegin"];
			m_strDateEnd		= Request["DateEnd"];

			// 日付
			DateTime	dtNow	= DateTime.Today;
			// Dates stay text and are bound as strings for the between test in LoadData.
			if (m_strDateBegin == null || m_strDateBegin == "") m_strDateBegin	= dtNow.ToString("yyyy/MM/dd");
			if (m_strDateEnd == null || m_strDateEnd == "")
			{
				m_strDateEnd	= dtNow.AddDays(7).ToString("yyyy/MM/dd");
			}

			// データ取得
			LoadData();
		}
		/// <summary>
		/// 初期データ取得
		/// </summary>
		private void LoadInitialData()
		{
			// 媒体情報
			ArrayList	arParams	= new ArrayList();
			string	strSQL	= "select MediaID, nvl(MediaName,' ') MediaName  "
							+ "from mMedia "
							+ "where NewsID=:NewsID "
							+ "  and MediaID in (" + BindList(arParams, "MediaGroup", m_strMediaGroup) + ")";
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			foreach (OracleParameter oParam in arParams)
				m_sqlCmd.Parameters.Add(oParam);
			m_sqlDR					= m_sqlCmd.ExecuteReader();
			// Names are joined with 、 in the order the database returns them; any second name
			// clears m_bIsSingleMedia.
			m_strMediaNames	= "";
			m_bIsSingleMedia	= true;
			while (m_sqlDR.Read())
			{
				if (m_strMediaNames != "")
				{
					m_strMediaNames	+= "、";
					m_bIsSingleMedia	= false;
				}
				m_strMediaNames	+= (string)m_sqlDR["MediaName"];
			}
			m_sqlDR.Close();
		}
		/// <summary>
		/// スケジュール、生産記録、進行管理情報取得
		/// </summary>
		private void LoadData()
		{
			// スケジュール取得
			ArrayList	arParams	= new ArrayList();
			// Inner joins drop any page section without a schedule row, a media row or at least
			// one ProcessID 'A' page, and distinct collapses the pages of one section to a single
			// row.
			string strSQL	= "select distinct t1.NewsDate NewsDate, t1.SectionID SectionID, nvl(SeriesID,' ') SeriesID,"
							+ "t1.EditionID EditionID,  t1.MediaID MediaID,nvl(t3.MediaName,' ')  MediaName, "
							+ "decode(nvl(FixedID,0),1,'true','false') FixedID,t4.PageCount PageCount "
							+ " from tPages t1, tSchedule t2, mMedia t3, "
							+ " ( select NewsID,MediaID,NewsDate,SectionID,EditionID,count(PageID) PageCount "
							+ "    from tPages "
							+ "    where ProcessID = 'A' "
							+ "    group by NewsID,MediaID,NewsDate,SectionID,EditionID "
							+ "  )	t4 "
							+ " where t1.NewsID=t3.NewsID "
							+ "   and t1.MediaID = t3.MediaID "
							+ "   and t1.NewsID=t2.NewsID "
							+ "   and t1.MediaID = t2.MediaID "
							+ "   and t1.NewsDate=t2.NewsDate "
							+ "   and t1.SectionID=t2.SectionID "
							+ "   and t1.EditionID=t2.EditionID "
							+ "   and t1.NewsID = t4.NewsID "
							+ "   and t1.MediaID = t4.MediaID "
							+ "   and t1.NewsDate = t4.NewsDate "
							+ "   and t1.SectionID = t4.SectionID "
							+ "   and t1.EditionID = t4.EditionID "
							+ "   and t1.NewsID=:NewsID "
							+ "   and t1.MediaID in (" +  BindList(arParams, "MediaGroup", m_strMediaGroup) + ") "
							+ "   and t1.SectionID in (" + BindList(arParams, "SectionGroup", m_strSectionGroup) + ") "
							+ "   and t1.NewsDate between :DateBegin and :DateEnd "
							+ "   order by t1.NewsDate,t1.MediaID,t1.SectionID,t1.EditionID ";

			// The adapter uses its own connection from the connection string for Fill, not
			// m_sqlConn.
			OracleDataAdapter	da	= new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			da.SelectCommand.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			da.SelectCommand.Parameters.Add(new OracleParameter("DateBegin", (object)m_strDateBegin ?? DBNull.Value));
			da.SelectCommand.Parameters.Add(new OracleParameter("DateEnd", (object)m_strDateEnd ?? DBNull.Value));
			// With MediaGroup '01','02' and SectionGroup 01,02, the shared list gets MediaGroup0
			// and MediaGroup1 as text and SectionGroup2 and SectionGroup3 as decimals 1 and 2,
			// since unquoted numbers lose their leading zeros.
			foreach (OracleParameter oParam in arParams)
				da.SelectCommand.Parameters.Add(oParam);
			m_dtViewSchedule	= new DataTable();
			da.Fill(m_dtViewSchedule);
		}
		/// <summary>
		/// カンマ区切りの値をバインド変数に展開
		/// </summary>
		internal static string BindList(ArrayList p_arParams, string p_strPrefix, string p_strList)
		{
			// Items split on commas outside single quotes; a quote flips the state and stays in
			// the item, so a doubled quote inside a quoted value leaves the state unchanged.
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
			arItems.Add(strItem);

			string	strNames	= "";
			foreach (string strRaw in arItems)
			{
				string	strValue	= strRaw.Trim();
				if (strValue == "") continue;
				// Names use the prefix and the shared list's current size, so each name is unique
				// across calls on one list.
				string	strName	= p_strPrefix + p_arParams.Count;
				object	oValue;
				decimal	dValue;
				// Quoted items bind as text without the outer quotes and with doubled quotes
				// undone, and invariant-format numbers bind as decimal. Other items bind as the
				// trimmed text. An input with no non-blank item returns an empty string.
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
