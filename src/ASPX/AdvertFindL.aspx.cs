/*
 * Loads the data for the advert search list. It opens a connection and reads the query-string
 * parameters, setting the date type to "2" when none is given. It then looks up the newspaper's
 * name through the shared command. Finally it fills m_dtMedia with that paper's media, ordered by
 * ListOrder and then MediaID, through a separate data adapter.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX
{
	public class AdvertFindL : System.Web.UI.Page
	{
		/// <summary>
		/// Used only for the news-name lookup; it is closed in Page_Unload.
		/// </summary>
		private System.Data.OracleClient.OracleConnection m_sqlConn;
		private System.Data.OracleClient.OracleCommand m_sqlCmd;

		// 引数保管用
		public string m_strNewsID;
		public string m_strNewsName;
		public string m_strMediaID;
		public string m_strRegionID;
		public string m_strDateType;
		public string m_strDateBegin;
		public string m_strDateEnd;
		public string m_strSectionID;
		public string m_strEditionID;
		/// <summary>
		/// One row per media item, holding MediaID and MediaName, filled in Page_Load.
		/// </summary>
		public System.Data.DataTable m_dtMedia;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// DB接続初期化
			m_sqlConn = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new System.Data.OracleClient.OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();
			
			// 指定された新聞、媒体、曜日の記事を求める。
			m_strNewsID = Request["NID"];
			m_strMediaID = Request["MID"];
			m_strRegionID = Request["RID"];
			m_strDateType = Request["DTP"];
			m_strDateBegin = Request["DTB"];
			m_strDateEnd = Request["DTE"];
			m_strSectionID = Request["SID"];
			m_strEditionID = Request["EID"];
			// Only the date type gets a default; every other parameter stays null when absent.
			if( m_strDateType == null || m_strDateType.Trim()=="" ) m_strDateType = "2";

			// 新聞を読み出す
			m_sqlCmd.CommandText = "select nvl(NewsName,' ') from mNewsName where NewsID=:NewsID ";
			m_sqlCmd.Parameters.Clear();
			AddParameter(m_sqlCmd, "NewsID", m_strNewsID);
			// When no news row exists, ExecuteScalar returns null, and so does the name. A null
			// NewsName column becomes ' ' through nvl.
			m_strNewsName = (string)m_sqlCmd.ExecuteScalar();

			// 指定新聞の媒体リストを読み出す
			string strSQL;
			strSQL = "select MediaID,MediaName from mMedia "+
				" where NewsID=:NewsID "+
				" order by ListOrder, MediaID ";
				
			System.Data.OracleClient.OracleDataAdapter adMedia;
			// Built from the connection string instead of m_sqlConn. Fill therefore opens and
			// closes its own connection.
			adMedia = new System.Data.OracleClient.OracleDataAdapter(strSQL, 
				Constants.IDS_CONNECTION );
			// The adapter's command is new, so no Clear is needed before binding.
			AddParameter(adMedia.SelectCommand, "NewsID", m_strNewsID);
			m_dtMedia = new System.Data.DataTable();
			adMedia.Fill(m_dtMedia);
		}

		/// <summary>
		/// Takes the command as an argument because it serves both the shared command and the
		/// adapter's select command. Null or empty is bound as DBNull.
		/// </summary>
		private void AddParameter(System.Data.OracleClient.OracleCommand cmd, string strName, string strValue)
		{
			System.Data.OracleClient.OracleParameter param = cmd.Parameters.Add(strName, System.Data.OracleClient.OracleType.Char);
			param.Value = (strValue == null || strValue == "") ? (object)System.DBNull.Value : strValue;
		}

		/// <summary>
		/// Closes only the shared connection; the adapter manages its own.
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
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
		/// デザイナ サポートに必要なメソッドです。このメソッド内容を、コード エディタで修正しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
