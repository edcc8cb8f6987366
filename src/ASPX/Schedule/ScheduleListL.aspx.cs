/*
 * Loads the header and media list for the schedule list. Page_Load opens a connection, reads the
 * newspaper, media and date parameters, and fills in a default NewsID and DateType. It then reads
 * the paper's name and date-kind label from mNewsName. If that row exists, the paper's media are
 * loaded into m_dtMedia; otherwise an error message is stored in the session. Page_Unload closes
 * the connection.
 */
namespace PELMERIO
{
	using System;
	using System.Data;
	using System.Data.OracleClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		ScheduleListL の概要の説明です。
	/// </summary>
	public class ScheduleListL : System.Web.UI.Page
	{
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;

		public string				m_strNewsID;
		public string				m_strNewsName;
		public string				m_strDateKubun;
		public string				m_strMediaID;
		public string				m_strDateType;
		public string				m_strDateBegin;
		public string				m_strDateEnd;

		/// <summary>
		/// Stays null when no mNewsName row matches, so code that reads it must allow for null.
		/// </summary>
		public DataTable		m_dtMedia;


		// データベースの初期化を含む、サーバーへの要求ごとに必要な処理
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn						= new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd						= new OracleCommand();
			m_sqlCmd.Connection	= m_sqlConn;
			m_sqlConn.Open();

			// QueryStringからの値取得
			m_strNewsID					= Request["NewsID"];
			m_strMediaID				= Request["MediaID"];

			// 日付情報取得
			m_strDateType	= Request["DateType"];
			m_strDateBegin= Request["DateBegin"];
			m_strDateEnd	= Request["DateEnd"];

			// 初期値設定
			if((m_strNewsID == null) || (m_strNewsID == ""))
			{
				m_strNewsID				= Constants.IDS_NEWSID;
			}
			// Unlike NewsID, a DateType that is only whitespace also counts as blank here.
			if((m_strDateType == null) || (m_strDateType.Trim() == ""))
			{
				m_strDateType = "3";
			}

			// 媒体リストを取得
			string	strSQL	= "select rtrim(nvl(NewsName,' ')) NewsName, " 
				+ " decode(nvl(DateType,'01'),'02','組日','発行日') DateType "
				+" from mNewsName where NewsID=:NewsID "
				;
			// nvl maps a null DateType to '01', so decode returns the '02' label only for '02' and
			// the other label for everything else.
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Add("NewsID", OracleType.Char).Value = m_strNewsID;
			m_sqlDR				= m_sqlCmd.ExecuteReader();
			if(!m_sqlDR.Read())
			{
				// Only a session message is set. The page goes on rendering with m_strNewsName,
				// m_strDateKubun and m_dtMedia unset.
				m_sqlDR.Close();
				// エラーページに遷移
				Session["ErrorMessage"]	= "紙名情報を取得できませんでした｡";
			}
			else
			{
				m_strNewsName			= (string)m_sqlDR["NewsName"];
				m_strDateKubun		= (string)m_sqlDR["DateType"];
				m_sqlDR.Close();

				strSQL = "select MediaID,MediaName from mMedia "
					+ " where NewsID=:NewsID "
					+ " order by MediaID "
					;
				// The adapter opens its own connection from the connection string, and the media
				// come ordered by MediaID.
				OracleDataAdapter	sda	= new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
				sda.SelectCommand.Parameters.Add("NewsID", OracleType.Char).Value = m_strNewsID;
				m_dtMedia					= new DataTable();
				sda.Fill(m_dtMedia);
			}
		}


		// データベース リソースの破棄
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection opened in Page_Load.
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		デザイナ サポートに必要なメソッドです。
		///		このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion

	}
}
