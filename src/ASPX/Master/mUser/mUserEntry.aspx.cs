/*
 * Saves one user record from the posted form fields: it inserts a new user, updates an existing
 * one (its UserID can change too), or deletes one when ACTION is DEL. UID names the existing user
 * being changed and UserID is the value entered; the branch depends on which of them is looked up
 * in mUsers. The eleven permission flags are written as 1 when their checkbox field is present in
 * the request and 0 when it is absent. After the write, the lock on the Constants.IDS_NEWSID news
 * row is cleared, and the opener is told to go back before this window closes.
 */
namespace PELMERIO.ASPX.Master.mUser
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data.OracleClient;

	/// <summary>
	/// mUserEntry の概要の説明です。
	/// </summary>
	public class mUserEntry : System.Web.UI.Page
	{
		private System.Data.OracleClient.OracleConnection	m_sqlConn;
		private System.Data.OracleClient.OracleCommand		m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader	m_sqlDR;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// SQL文を実行するクライアントを生成
			this.m_sqlConn  = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			this.m_sqlCmd	= new System.Data.OracleClient.OracleCommand();
			this.m_sqlCmd.Connection = this.m_sqlConn;
			m_sqlConn.Open();

			string	strCmd;
			bool	bExists;

			// ユーザーIDの存在チェック
			string	strUserProfID	= Request["UID"];

			if ( strUserProfID == null ) strUserProfID = "";

			string strUserID = Request["UserID"];

			if ( strUserID == null )
				strUserID = "";
			else
				strUserID = strUserID.Trim();

			strCmd = "select UserID from mUsers "
				+" where UserID=:UserID  ";

			this.m_sqlCmd.CommandText = strCmd;
			this.m_sqlCmd.Parameters.Clear();
			// Without UID, the entered UserID is checked for a duplicate; with UID, the existing
			// row is checked. bExists therefore means that the looked-up row exists.
			if ( strUserProfID == "" )
				AddParameter( "UserID", strUserID );
			else
				AddParameter( "UserID", strUserProfID );
			this.m_sqlDR = m_sqlCmd.ExecuteReader();
			bExists = this.m_sqlDR.Read();
			this.m_sqlDR.Close();

			string strAction = Request["ACTION"];
			// Deleting a user that is not found returns before any write or unlock.
			if ( strAction == "DEL" && !bExists ) return;

			// With UID empty, a DEL whose UserID already exists also lands here and gets the
			// duplicate error, so a delete needs UID.
			if ( strUserProfID == "" )	// 新規登録
			{

				if ( bExists )
				{
					strCmd = "<title>登録エラー</title><style type='text/css'>INPUT { font-size:'100%'; }</style>"
						+"<center><font size='+1' color='red'><b>既に同じ名前にユーザーが登録されています｡</b></font>"
						+"<br><br>"
						+"<input type='button' value='&nbsp;OK&nbsp;'"
						+" onClick='javascript:window.close();'></center>";
					Response.Write(strCmd);
					Response.End();
				}
			}

			string strUserName = Request["UserName"];
			if ( strUserName == null )
				strUserName = "";
			else
				strUserName = strUserName.Trim();

			string strPassword = Request["Password"];
			if ( strPassword == null )
				strPassword = "";
			else
				strPassword = strPassword.Trim();

			// ﾊﾟｽﾜｰﾄﾞﾁｪｯｸ用ﾌﾗｸﾞを削除
			string[] PasswordFlag;
			string strTemp;
			// Only the text before the first comma is kept: "secret,1" becomes "secret".
			PasswordFlag = strPassword.Split(',');
			strTemp = PasswordFlag[0];
			if (strTemp == null)
				strTemp = "";
			else
				strTemp = strTemp.Trim();
			strPassword = strTemp;


			// 備考
			string strComment = Request["Comment"];

			if ( strComment == null )
				strComment = "";
			else
				strComment = strComment.Trim();

			this.m_sqlCmd.Parameters.Clear();
			// bExists false means insert even when UID was given but its row was not found; the
			// new row is keyed by UserID, not UID.
			if ( !bExists )	// 新規登録
			{
				strCmd = "insert into mUsers "
					+" (UserID,UserName,Password,Remark,"
					+"CanBuildPage,CanMakeMount,CanOutput,CanEditNotice,"
					+"CanViewSchedule,CanViewOutputStatus,CanViewServiceLog,CanFixBuildedPage,"
					+"CanReoutput,CanEditMaster,CanEditUser ) "
					+" values("
					+":UserID,"
					+":UserName,"
					+":Password,"
					+":Remark,"
					+ (Request["chkBuildPage"] == null ? "0":"1") + ","
					+ (Request["chkMakeMount"] == null ? "0":"1") + ","
					+ (Request["chkOutput"] == null ? "0":"1") + ","
					+ (Request["chkEditNotice"] == null ? "0":"1") + ","
					+ (Request["chkViewSchedule"] == null ? "0":"1") + ","
					+ (Request["chkViewOutputStatus"] == null ? "0":"1") + ","
					+ (Request["chkViewServiceLog"] == null ? "0":"1") + ","
					+ (Request["chkFixBuildedPage"] == null ? "0":"1") + ","
					+ (Request["chkReoutput"] == null ? "0":"1") + ","
					+ (Request["chkEditMaster"] == null ? "0":"1") + ","
					+ (Request["chkEditUser"] == null ? "0":"1") 
					+ " ) ";
				AddParameter( "UserID", strUserID );
				AddParameter( "UserName", strUserName );
				AddParameter( "Password", strPassword );
				AddParameter( "Remark", strComment );

			}
			else if ( strAction == "DEL" )
			{
				// Delete matches on UID, the existing key, not on the entered UserID.
				strCmd = "delete from mUsers "
					+ " where UserID=:UserProfID  ";
				AddParameter( "UserProfID", strUserProfID );

			}
			else
			{
				// Setting UserID from the form while matching on UID renames the user when the two
				// differ.
				strCmd = "update mUsers set UserID=:UserID,"
					+"UserName=:UserName,"
					+"Password=:Password,"
					+"Remark=:Remark,"
					+"CanBuildPage=" + (Request["chkBuildPage"] == null ? "0":"1") + ","
					+"CanMakeMount=" + (Request["chkMakeMount"] == null ? "0":"1") + ","
					+"CanOutput=" + (Request["chkOutput"] == null ? "0":"1") + ","
					+"CanEditNotice=" + (Request["chkEditNotice"] == null ? "0":"1") + ","
					+"CanViewSchedule=" + (Request["chkViewSchedule"] == null ? "0":"1") + ","
					+"CanViewOutputStatus=" + (Request["chkViewOutputStatus"] == null ? "0":"1") + ","
					+"CanViewServiceLog=" + (Request["chkViewServiceLog"] == null ? "0":"1") + ","
					+"CanFixBuildedPage=" + (Request["chkFixBuildedPage"] == null ? "0":"1") + ","
					+"CanReoutput=" + (Request["chkReoutput"] == null ? "0":"1") + ","
					+"CanEditMaster=" + (Request["chkEditMaster"] == null ? "0":"1")  +", "
					+"CanEditUser=" + (Request["chkEditUser"] == null ? "0":"1")
					+"  where UserID=:UserProfID  ";
				AddParameter( "UserID", strUserID );
				AddParameter( "UserName", strUserName );
				AddParameter( "Password", strPassword );
				AddParameter( "Remark", strComment );
				AddParameter( "UserProfID", strUserProfID );
			}

			this.m_sqlCmd.CommandText = strCmd;
			// A failing insert, update or delete writes a message and ends the request, so the
			// unlock below does not run.
			try
			{
				m_sqlCmd.ExecuteNonQuery();
			}
			catch( System.Exception )
			{
				Response.Write("クエリーの実行に失敗しました。");
				Response.End();
			}

			// 更新していたページはﾛｯｸを解除する
			strCmd = "update mNewsName  set LockUser='',LockTime='',LockAddr='' "
				+" where NewsID='" + Constants.IDS_NEWSID + "'  ";

			// NewsID is concatenated from Constants.IDS_NEWSID, so only that one news row is
			// unlocked.
			this.m_sqlCmd.CommandText = strCmd;
			this.m_sqlCmd.Parameters.Clear();
			this.m_sqlCmd.ExecuteNonQuery();

			Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
			Response.End();

		}

		// SQLパラメータ追加
		private void AddParameter( string p_strName, string p_strValue )
		{
			// Binds to the shared m_sqlCmd as Char; null or empty becomes DBNull, so an empty
			// name, password or remark is stored as NULL.
			System.Data.OracleClient.OracleParameter param
				= this.m_sqlCmd.Parameters.Add( p_strName, System.Data.OracleClient.OracleType.Char );
			if ( p_strValue == null || p_strValue == "" )
				param.Value = DBNull.Value;
			else
				param.Value = p_strValue;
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
