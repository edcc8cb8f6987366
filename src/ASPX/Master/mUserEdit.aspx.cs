/*
 * Loads one user from mUsers when UID is given. Each permission flag is turned into the text
 * "checked" or a single space, and null text columns into a space. The reader is left open in
 * m_sqlDR after Page_Load; Page_Unload closes it and then the connection.
 */
namespace PELMERIO.ASPX.Master
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// mUserEdit の概要の説明です。
	/// </summary>
	public class mUserEdit : System.Web.UI.Page
	{
		private System.Data.OracleClient.OracleConnection	m_sqlConn;
		private System.Data.OracleClient.OracleCommand		m_sqlCmd;

		public System.Data.OracleClient.OracleDataReader	m_sqlDR;
		public string m_strUserID;




		private void Page_Load(object sender, System.EventArgs e)
		{
			// SQL文を実行するクライアントを生成
			this.m_sqlConn  = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			this.m_sqlCmd	= new System.Data.OracleClient.OracleCommand();
			this.m_sqlCmd.Connection = this.m_sqlConn;
			m_sqlConn.Open();

			string	strCmd;

			// データをロード
			this.m_strUserID = Request["UID"];

			if ( this.m_strUserID == null )
				this.m_strUserID = "";
			else
				this.m_strUserID = this.m_strUserID.Trim();

			// With no UID, no query runs and m_sqlDR stays null.
			if ( m_strUserID != "" )
			{
				// nvl turns null text columns into a space, and a null flag counts as '0', so it
				// yields a space.
				strCmd = 
					"select nvl(UserID,' ') UserID, "
					+"nvl(UserName,' ') UserName, "
					+"nvl(Password,' ') Password, "
					+"nvl(Remark,' ') Remark, "
					+"decode(nvl(CanBuildPage,'0'),'1','checked',' ') CanBuildPage, "
					+"decode(nvl(CanMakeMount,'0'),'1','checked',' ') CanMakeMount, "
					+"decode(nvl(CanOutput,'0'),'1','checked',' ') CanOutput, "
					+"decode(nvl(CanEditNotice,'0'),'1','checked',' ') CanEditNotice, "
					+"decode(nvl(CanViewSchedule,'0'),'1','checked',' ') CanViewSchedule, "
					+"decode(nvl(CanViewOutputStatus,'0'),'1','checked',' ') CanViewOutputStatus, "
					+"decode(nvl(CanViewServiceLog,'0'),'1','checked',' ') CanViewServiceLog, "
					+"decode(nvl(CanFixBuildedPage,'0'),'1','checked',' ') CanFixBuildedPage, "
					+"decode(nvl(CanReoutput,'0'),'1','checked',' ') CanReoutput, "
					+"decode(nvl(CanEditMaster,'0'),'1','checked',' ') CanEditMaster, " 
					+" decode(nvl(CanEditUser,'0'),'1','checked',' ') CanEditUser " 
					+" from mUsers " 
					+" where UserID=:UserID ";
				this.m_sqlCmd.CommandText = strCmd;
				System.Data.OracleClient.OracleParameter param
					= this.m_sqlCmd.Parameters.Add( "UserID", System.Data.OracleClient.OracleType.Char );
				param.Value = this.m_strUserID;
				this.m_sqlDR = m_sqlCmd.ExecuteReader();
			}
		}

		// ユーザーポストバック
		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Both checks cover the empty-UID case, where no reader was opened.
			if ( this.m_strUserID != "" && this.m_sqlDR != null) this.m_sqlDR.Close();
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
