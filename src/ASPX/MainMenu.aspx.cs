/*
 * Signs a user in and chooses where to send them next. Page_Load opens an Oracle connection and
 * binds the shared command to it. It reads UserID and Password from the posted form, copies both
 * into the session, and calls LoadData. LoadData looks the user up in mUsers, checks the password
 * and fills the permission flags. A failed check redirects to login.aspx. A user with exactly one
 * permission goes straight to that function's page; any other user gets the menu. Page_Unload
 * closes the connection.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO
{
	/// <summary>
	/// MainMenu の概要の説明です。
	/// </summary>
	public class MainMenu : System.Web.UI.Page
	{
		//接続用オブジェクト
		private System.Data.OracleClient.OracleConnection m_sqlConn;
		/// <summary>
		/// Both share the single connection opened in Page_Load, and LoadData runs through them, so
		/// Page_Load must open that connection before it calls LoadData.
		/// </summary>
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader m_sqlDR;

		// ユーザー情報
		public string m_strUserName;
		
		// ユーザー権限
		public bool m_bCanBuildPage = false;
		/// <summary>
		/// Each flag starts false and is set only by LoadData once the password matches; Page_Load
		/// counts them to decide whether to skip the menu.
		/// </summary>
		public bool m_bCanMakeMount = false;
		public bool m_bCanOutput = false;
		public bool m_bCanEditNotice = false;
		public bool m_bCanViewSchedule = false;
		public bool m_bCanViewOutputStatus = false;
		public bool m_bCanViewServiceLog = false;
		public bool m_bCanFixBuildedPage = false;
		public bool m_bCanReoutput = false;
		public bool m_bCanEditMaster = false;
		public bool m_bCanEditUser = false;


		//--------------------------------
		// ページ ロード処理
		//-------------------------------- 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 接続用インスタンスを作成
			m_sqlConn = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new System.Data.OracleClient.OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// Request.Form yields null for a field that was not posted; both values are stored in
			// the session exactly as received, before any check.
			string strUserID =  Request.Form["UserID"];
			string strPassword =  Request.Form["Password"];

			//セッションの読込
			Session["UserID"] = strUserID;
			Session["Password"] = strPassword;

			// PostするUserIDとPasswordを取得
			if (!LoadData(strUserID,strPassword))
				Response.Redirect("login.aspx");

			// Response.Redirect with only a URL ends the response, so this counting is reached
			// only when LoadData accepted the user.
			int chkCount = 0;
			if (m_bCanBuildPage) ++chkCount;
			if (m_bCanMakeMount) ++chkCount;
			if (m_bCanOutput) ++chkCount;
			if (m_bCanEditNotice) ++chkCount;
			if (m_bCanViewSchedule) ++chkCount;
			if (m_bCanViewOutputStatus) ++chkCount;
			if (m_bCanViewServiceLog) ++chkCount;
			if (m_bCanFixBuildedPage) ++chkCount;
			if (m_bCanReoutput) ++chkCount;
			if (m_bCanEditMaster) ++chkCount;
			if (m_bCanEditUser) ++chkCount;
			
			//権限が1つの場合はメニューを飛ばして直接その機能へ出力する
			if (chkCount==1)
			{
				// With chkCount equal to 1 exactly one flag is true, so at most one of these
				// redirects fires and their order does not matter. Several permissions share a
				// target: three go to ServiceLog.htm and two to mMenu.aspx. A user with zero
				// flags, or with two or more, stays on the menu.
				if (m_bCanBuildPage) 
					Response.Redirect("Schedule/ScheduleList.aspx");
				if (m_bCanMakeMount) 
					Response.Redirect("Basis/BasisFind.aspx");
				if (m_bCanOutput) 
					Response.Redirect("Output/OutputList.aspx");
				if (m_bCanEditNotice) 
					Response.Redirect("Notice/Notice.aspx");
				if (m_bCanViewSchedule) 
					Response.Redirect("ViewSchedule/ScheduleFind.aspx");
				if (m_bCanViewOutputStatus) 
					Response.Redirect("OutputStatus/OutputStatus.aspx");
				if (m_bCanViewServiceLog) 
					Response.Redirect("ServiceLog/ServiceLog.htm");
				if (m_bCanFixBuildedPage) 
					Response.Redirect("ServiceLog/ServiceLog.htm");
				if (m_bCanReoutput) 
					Response.Redirect("ServiceLog/ServiceLog.htm");
				if (m_bCanEditMaster) 
					Response.Redirect("Master/mMenu.aspx");
				if (m_bCanEditUser) 
					Response.Redirect("Master/mMenu.aspx");
			}
		}

		//--------------------------------
		// ユーザー情報の読み込み
		//-------------------------------- 
		public bool LoadData(string p_strUserID,string p_strPassword)
		{
			// Reads the mUsers row for the ID, compares passwords and copies the name and flags
			// into the fields; on a missing row or a wrong password it leaves a message in
			// Session["ErrorMessage"] and returns false. The SQL turns a null password into a
			// single space, and both sides are trimmed before comparing, so "abc " matches "abc".
			bool bret = true;
			string strSql;
			string strPsw;

			//読み込み
			strSql =
				"select nvl(UserName,' ') UserName, " +
				"nvl(Password,' ') Password, " +
				"decode(nvl(CanBuildPage,'0'),'1','true','false') CanBuildPage, " +
				"decode(nvl(CanMakeMount,'0'),'1','true','false') CanMakeMount, " +
				"decode(nvl(CanOutput,'0'),'1','true','false') CanOutput, " +
				"decode(nvl(CanEditNotice,'0'),'1','true','false') CanEditNotice, " +
				"decode(nvl(CanViewSchedule,'0'),'1','true','false') CanViewSchedule, " +
				"decode(nvl(CanViewOutputStatus,'0'),'1','true','false') CanViewOutputStatus, " +
				"decode(nvl(CanViewServiceLog,'0'),'1','true','false') CanViewServiceLog, " +
				"decode(nvl(CanFixBuildedPage,'0'),'1','true','false') CanFixBuildedPage, " +
				"decode(nvl(CanReoutput,'0'),'1','true','false') CanReoutput, " +
				"decode(nvl(CanEditMaster,'0'),'1','true','false') CanEditMaster, " +
				"decode(nvl(CanEditUser,'0'),'1','true','false') CanEditUser " +
				"from mUsers where UserID=:pUserID ";
			m_sqlCmd.CommandText = strSql;
			m_sqlCmd.Parameters.Clear();
			System.Data.OracleClient.OracleParameter prmUserID =
				m_sqlCmd.Parameters.Add("pUserID", System.Data.OracleClient.OracleType.Char);
			// A null or empty ID is bound as DBNull; in SQL, "UserID = NULL" matches no row, so
			// Read returns false and the method reports failure.
			if (p_strUserID == null || p_strUserID == "")
				prmUserID.Value = DBNull.Value;
			else
				prmUserID.Value = p_strUserID;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// Only the first matching row is used; bret records whether any row came back.
			bret = m_sqlDR.Read();

			if (!bret)
			{
				// The reader is closed on every return path, leaving the shared command free for
				// another query on this connection.
				m_sqlDR.Close();
				Session["ErrorMessage"] = "ユーザー情報を取得できませんでした｡";
				return false;
			}
			//DBから値が正常に取得できたとき
			else
			{
				//入力されたパスワードかどうかチェック
				//パスワードの取得
				strPsw = ((string)m_sqlDR["Password"]).Trim();
				//パスワードのチェック
				if (p_strPassword == null || strPsw.Trim()!=p_strPassword.Trim())
				{
					m_sqlDR.Close();
					Session["ErrorMessage"] = "パスワードが一致しません｡";
					return false;
				}

				//読み込み
				m_strUserName = ((string)m_sqlDR["UserName"]).Trim();
				// The decode in the query yields only 'true' or 'false', so bool.Parse accepts
				// every value; a null column, or any value other than '1', becomes false.
				m_bCanBuildPage = bool.Parse((string)m_sqlDR["CanBuildPage"]);
				m_bCanMakeMount = bool.Parse((string)m_sqlDR["CanMakeMount"]);
				m_bCanOutput = bool.Parse((string)m_sqlDR["CanOutput"]);
				m_bCanEditNotice = bool.Parse((string)m_sqlDR["CanEditNotice"]);
				m_bCanViewSchedule = bool.Parse((string)m_sqlDR["CanViewSchedule"]);
				m_bCanViewOutputStatus = bool.Parse((string)m_sqlDR["CanViewOutputStatus"]);
				m_bCanViewServiceLog = bool.Parse((string)m_sqlDR["CanViewServiceLog"]);
				m_bCanFixBuildedPage = bool.Parse((string)m_sqlDR["CanFixBuildedPage"]);
				m_bCanReoutput = bool.Parse((string)m_sqlDR["CanReoutput"]);
				m_bCanEditMaster = bool.Parse((string)m_sqlDR["CanEditMaster"]);
				m_bCanEditUser = bool.Parse((string)m_sqlDR["CanEditUser"]);

				m_sqlDR.Close();
				bret = true;
			}
			return bret;
		}
	
		//--------------------------------
		// ページ アンロード処理
		//-------------------------------- 
		private void Page_Unload(object sender, System.EventArgs e)
		{
			//DB接続を閉じる
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the Load and Unload handlers are
		/// attached before the page raises those events.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この ASP.NET Web フォーム デザイナ で必要です。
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
