/*
 * Lists all users ordered by UserID. Each permission flag is shown as "○" when set and "<BR>"
 * otherwise. The reader stays open in m_sqlDR after Page_Load, and Page_Unload closes the
 * connection.
 */
namespace PELMERIO.ASPX.Master
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// mUsers の概要の説明です。
	/// </summary>
	public class mUsers : System.Web.UI.Page
	{
		public System.Data.OracleClient.OracleConnection	m_sqlConn;
		private System.Data.OracleClient.OracleCommand		m_sqlCmd;

		public System.Data.OracleClient.OracleDataReader	m_sqlDR;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// SQL文を実行するクライアントを生成
			this.m_sqlConn  = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			this.m_sqlCmd	= new System.Data.OracleClient.OracleCommand();
			this.m_sqlCmd.Connection = this.m_sqlConn;
			this.m_sqlConn.Open();


			//・表示明細を検索

			string	strSQL;
			// Text columns are trimmed and null ones become a space; a null flag counts as '0', so
			// it shows "<BR>".
			strSQL =	"select rtrim(nvl(UserID,' ')) UserID, "
				+"rtrim(nvl(UserName,' ')) UserName, "
				+"rtrim(nvl(Remark,' ')) Remark, "
				+"decode(nvl(CanBuildPage,'0'),'1','○','<BR>') CanBuildPage, "
				+"decode(nvl(CanViewSchedule,'0'),'1','○','<BR>') CanViewSchedule, "
				+"decode(nvl(CanMakeMount,'0'),'1','○','<BR>') CanMakeMount, "
				+"decode(nvl(CanOutput,'0'),'1','○','<BR>') CanOutput, "
				+"decode(nvl(CanViewOutputStatus,'0'),'1','○','<BR>') CanViewOutputStatus, "
				+"decode(nvl(CanEditMaster,'0'),'1','○','<BR>') CanEditMaster, "
				+"decode(nvl(CanFixBuildedPage,'0'),'1','○','<BR>') CanFixBuildedPage, "
				+"decode(nvl(CanReoutput,'0'),'1','○','<BR>') CanReoutput, "
				+"decode(nvl(CanEditUser,'0'),'1','○','<BR>') CanEditUser, " 
				+" decode(nvl(CanEditNotice,'0'),'1','○','<BR>') CanEditNotice, "
				+"decode(nvl(CanViewServiceLog,'0'),'1','○','<BR>') CanViewServiceLog " 
				+" from mUsers"
				+" order by UserID ";

			this.m_sqlCmd.CommandText = strSQL;
			// The reader is not closed here; it stays readable until Page_Unload closes the
			// connection.
			this.m_sqlDR = m_sqlCmd.ExecuteReader();
		}

		// ユーザーポストバック
		private void Page_Unload(object sender, System.EventArgs e)
		{
			this.m_sqlConn.Close();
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
