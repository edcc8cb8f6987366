/*
 * Loads the media IDs and names of one NewsID, taken from the request or a fixed default, into
 * m_dtViewSchedule. It also keeps the DateType, DateBegin and DateEnd request values, with
 * DateType defaulting to "2". The query runs through an OracleDataAdapter built from the
 * connection string, which manages its own connection for Fill. m_sqlConn is opened in Page_Load
 * and closed in Page_Unload.
 */
namespace PELMERIO.ASPX.ViewSchedule
{
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// ScheduleFindL の概要の説明です。
	/// </summary>
	public class ScheduleFindL : System.Web.UI.Page
	{
		#region メンバー変数
		// データベースアクセスオブジェクト
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		#endregion

		#region メンバー変数
		public string	m_strNewsID;
		public string	m_strDateType;
		public string	m_strDateBegin;
		public string	m_strDateEnd;
		public string	m_strUserID;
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

			m_strNewsID = Request["NewsID"];
			// A missing or empty NewsID falls back to the default, but a value of only spaces is
			// kept.
			if (m_strNewsID == null || m_strNewsID == "")
				m_strNewsID = Constants.IDS_NEWSID;

			//初期化
			m_strDateType		= Request["DateType"];
			m_strDateBegin		= Request["DateBegin"];
			m_strDateEnd		= Request["DateEnd"];

			if (m_strDateType == null || m_strDateType.Trim() == "")
				m_strDateType = "2";		//発行日を表示

			// データ取得
			string strSQL	= "select rtrim(nvl(MediaID,' ')) MediaID,rtrim(nvl(MediaName,' ')) MediaName from mMedia "
							+ "where NewsID=:NewsID "
							+ "order by MediaID ";
			// Rows come ordered by MediaID, with trailing spaces trimmed from both columns.
			OracleDataAdapter	da	= new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			da.SelectCommand.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_dtViewSchedule		= new DataTable();	
			da.Fill(m_dtViewSchedule);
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
