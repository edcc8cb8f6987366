/*
 * Shows every lock currently held, whichever screen took it. Page_Load runs one query with no
 * parameters that merges four lock sources, and leaves a reader over the result open on the public
 * m_sqlDR; Page_Unload closes the connection.
 */
namespace PELMERIO.ASPX.Master.mLockInfo
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;
	using PELMERIO.ASPX;
	
	public class mLockInfo : System.Web.UI.Page
	{
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		public OracleDataReader	m_sqlDR;


		/// <summary>
		/// Master maintenance locks drop out of this list once the edit pages set LockUser to ''
		/// for their NewsID.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			//ＤＢ接続の設定
			m_sqlConn=new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd=new OracleCommand();
			m_sqlCmd.Connection=m_sqlConn;
			m_sqlConn.Open();
			
			//ロック情報検索（マスタメンテナンス）
			string strSql="select LockTime, "
				+"rtrim(nvl(LockUser,'')) LockUser, "
				+"rtrim(nvl(LockAddr,'')) LockAddr, "
				+" 'マスターメンテナンス' JobName, "
				+"rtrim(nvl(NewsID,'')) NewsID, "
				+"'' MediaName, "
				+"'' NewsDate, "
				+"'' SectionID, "
				+"'' EditionID, "
				+"'' PageID, "
				+"'' GenreName "
				+" from mNewsName "
				+" where LockUser is not null ";
			//ロック情報_面建て（発行スケジュール）
			strSql+=" union all select LockTime, "
				+"rtrim(nvl(LockUser,'')) LockUser, "
				+"rtrim(nvl(LockAddr,'')) LockAddr, "
				+"'面建て' JobName, "
				+"rtrim(nvl(tSchedule.NewsID,'')) NewsID, "
				+"rtrim(nvl(MediaName,'')) MediaName, "
				+"to_char(NewsDate,'yyyy/mm/dd') NewsDate, "
				+"rtrim(nvl(SectionID,'')) SectionID, "
				+"rtrim(nvl(EditionID,'')) EditionID, "
				+"'' PageID, "
				+"'' GenreName "
				+" from tSchedule , mMedia "
				+" where LockUser is not null "
				+" and tSchedule.NewsID=mMedia.NewsID(+) "
				+" and tSchedule.MediaID=mMedia.MediaID(+) ";
			//ロック情報＿面情報入力（ヘッダー情報編集）
			strSql+=" union all select LockTime, "
				+"rtrim(nvl(LockUser,'')) LockUser, "
				+"rtrim(nvl(LockAddr,'')) LockAddr, "
				+"'広告情報入力' JobName, "
				+"rtrim(nvl(tPages.NewsID,'')) NewsID, "
				+"rtrim(nvl(MediaName,'')) MediaName, "
				+"to_char(NewsDate,'yyyy/mm/dd') NewsDate, "
				+"rtrim(nvl(SectionID,'')) SectionID, "
				+"rtrim(nvl(EditionID,'')) EditionID, "
				+"rtrim(nvl(PageID,'')) PageID, "
				+"rtrim(nvl(GenreName,'')) GenreName "
				+" from tPages, "
				+" mGenre, "
				+" mMedia "
				+" where LockUser is not null "
				+" and tPages.NewsID=mGenre.NewsID(+) "
				+" and tPages.MediaID=mGenre.MediaID(+) "
				+" and tPages.GenreID=mGenre.GenreID(+) "
				+" and tPages.NewsID=mMedia.NewsID(+) "
				+" and tPages.MediaID=mMedia.MediaID(+) ";
			//ロック情報_連絡情報
			strSql+=" union all select LockTime, "
				+"rtrim(nvl(LockUser,'')) as LockUser, "
				+"rtrim(nvl(LockAddr,'')) as LockAddr, "
				+"'連絡事項入力' as JobName, "
				+"'' as NewsID, "
				+"'' as MediaName, "
				+"to_char(NewsDate,'yyyy/mm/dd') NewsDate, "
				+"'' as SectionID, "
				+"'' as EditionID, "
				+"'' as PageID, "
				+"'' as GenreName "
				+" from tNotice "
				+" where LockUser is not null ";
			
			// The four branches cover master maintenance locks in mNewsName, schedule locks in
			// tSchedule, page-header locks in tPages and notice locks in tNotice, each filtered by
			// LockUser is not null. union all matches columns by position, so every branch must
			// keep the same eleven columns in the same order, and a branch lacking a value fills
			// it with ''. The (+) outer joins keep a locked row even when its media or genre row
			// is missing.
			m_sqlCmd.CommandText=strSql;
			// No order by is given, so the row order is not fixed.
			m_sqlDR=m_sqlCmd.ExecuteReader();

		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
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
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
		
		
	}
}
