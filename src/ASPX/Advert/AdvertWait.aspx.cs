/*
 * Locks or releases one newspaper page for advert entry in a popup window. With ACT=OPEN it
 * requires a session user, then checks master maintenance, a schedule lock and a page lock held by
 * another user. A blocking case writes a notice that calls the opener's OnBack(false) and ends the
 * response. If nothing blocks, it stamps the page row in tPages with the user, the time and the
 * client address. Any other ACT value clears those lock columns without checks. Both paths end by
 * closing the window, and SetPageParameters and AddParameter rebuild the shared command's
 * parameters before each statement.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


namespace PELMERIO.ASPX.Advert
{
	public class AdvertWait : System.Web.UI.Page
	{
		private System.Data.OracleClient.OracleConnection m_sqlConn;
		/// <summary>
		/// Shared by all statements; the parameters are cleared and rebound before each one.
		/// </summary>
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader m_sqlDR;
		public string m_strNewsID;
		public string m_strNewsName;
		public string m_strMediaID;
		public string m_strDateType;
		public string m_strDateBegin;
		public string m_strDateEnd;
		public string m_strNewsDate;
		public string m_strSectionID;
		public string m_strEditionID;
		public string m_strPageID;
		public string m_strUserID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// DB接続初期化
			m_sqlConn = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new System.Data.OracleClient.OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// No region is read here, so the page filters match that page in every region.
			m_strNewsID = Request["NID"];			// "1"
			m_strMediaID = Request["MID"];			// "1"
			m_strNewsDate = Request["NDT"];			// "2004/08/07";
			m_strSectionID = Request["SID"];		// "1"
			m_strEditionID = Request["EID"];		// "001"
			m_strPageID = Request["PID"];			// "9"

			// Read before the branch, but only the OPEN path checks it.
			m_strUserID = (string)Session["UserID"];
			string Action = Request["ACT"];
			// A case-sensitive match. A missing or different ACT value takes the release path.
			if( Action == "OPEN" )
			{
				// 面の利用開始
				// ユーザーの認証
				if( m_strUserID == null || m_strUserID.Trim()=="" )
					Response.Redirect("SessionTimeoutDLG.htm");
 
				// マスターのメンテナンス中確認
				m_sqlCmd.CommandText="select nvl(LockUser,' ') LockUser from mNewsName "+
					" where NewsID=:NewsID " +
					" order by LockUser desc "; 
				m_sqlCmd.Parameters.Clear();
				AddParameter("NewsID", m_strNewsID);
				// Only the first row returned is examined; later rows are never read.
				m_sqlDR = m_sqlCmd.ExecuteReader();
				string strLockUser;

				if( m_sqlDR.Read() )
				{
					// The cast cannot meet DBNull, because nvl replaces a null LockUser with ' '.
					strLockUser = (string)m_sqlDR["LockUser"];
					if( strLockUser.Trim() != "" )
					{
						Response.Write(	@"
							<html><title>メンテナンス中...</title>
							<table height='100%' align='center'><tr><td>
								<IMG SRC='../icon/ic_constrction.gif' height='48'></td>
							<td><font size='+1' >
								&nbsp;ただいまマスターメンテナンス中です
							</font>	</td></tr>
							<tr><td align='center' colspan=2>
								<input type='button' value='&nbsp;&nbsp;OK&nbsp;&nbsp;' onclick='window.close()' style='font-size:100%;'>
							</td></tr></table>
							<script language='jscript'>
							window.opener.OnBack(false);
							</script></html>	");
						Response.End();
					}			
				}
				m_sqlDR.Close();

				// 面情報入力画面中確認
				m_sqlCmd.CommandText="select nvl(LockUser,' ') LockUser from tSchedule "+
					" where NewsID = :NewsID "+
					" and MediaID =:MediaID "+
					" and NewsDate =:NewsDate "+
					" and SectionID = :SectionID "+
					" and EditionID = :EditionID "+
					" ";
				// The schedule check uses five keys, leaving out region and page, so a schedule
				// lock on any region of the edition blocks.
				m_sqlCmd.Parameters.Clear();
				AddParameter("NewsID", m_strNewsID);
				AddParameter("MediaID", m_strMediaID);
				AddParameter("NewsDate", m_strNewsDate);
				AddParameter("SectionID", m_strSectionID);
				AddParameter("EditionID", m_strEditionID);
				// A missing schedule row gives null, which Convert.ToString turns into "", meaning
				// not locked.
				strLockUser = Convert.ToString(m_sqlCmd.ExecuteScalar());
				if( strLockUser.Trim() != "" )
				{
					Response.Write(@"
						<html><title>面建て作業中...</title>
						<table height='100%' align='center'>
						<tr><td >
							<IMG SRC='../icon/ic_shinnyukinshi.gif' height='32'>
						</td><td><font size='+1' >
							&nbsp;指定された紙面は面建て作業で使用中です
						</font></td></tr>
						<tr><td align='center' colspan=2>
							<input type='button' value='&nbsp;&nbsp;OK&nbsp;&nbsp;' onclick='window.close()' style='font-size:100%;'>
						</td></tr></table>
						<script language='jscript'>
							window.opener.OnBack(false);
						</script></html>");
					Response.End();
				}

				// 広告情報入力中確認
				m_sqlCmd.CommandText="select nvl(LockUser,' ') LockUser from tPages "+
					" where NewsID = :NewsID "+
					" and MediaID =:MediaID "+
					" and NewsDate =:NewsDate "+
					" and SectionID = :SectionID "+
					" and EditionID = :EditionID "+
					" and PageID = :PageID ";
				SetPageParameters();
				// ExecuteScalar returns the first row's value, or null when no page row exists.
				// The null check below lets that case through.
				strLockUser = (string)m_sqlCmd.ExecuteScalar();
				// A lock held by the same user (compared after trimming) does not block, so a user
				// can reopen their own page.
				if( strLockUser!=null && strLockUser.Trim() != "" 
					&& m_strUserID != null && strLockUser.Trim() != m_strUserID.Trim() ) 
				{
					Response.Write(@"
						<html><title>広告情報入力中...</title>
						<table height='100%' align='center'>
						<tr><td>
							<IMG SRC='../icon/ic_shinnyukinshi.gif' height='32'>
						</td><td><font size='+1' >
							&nbsp;他のユーザーが広告情報を入力中です
						</font></td></tr>
						<tr><td align='center' colspan=2>
							<input type='button' value='&nbsp;&nbsp;OK&nbsp;&nbsp;' onclick='window.close()' style='font-size:100%;'>
						</td></tr></table>
						<script language='jscript'>
							window.opener.OnBack(false);
						</script></html>");
					Response.End();
				}

				// 面の利用状態に変更する
				m_sqlCmd.CommandText= "update tPages " +
					" set LockUser=:LockUser, LockTime=sysdate, LockAddr=:LockAddr " +
					" where NewsID=:NewsID " +
					" and MediaID=:MediaID " +
					" and NewsDate=:NewsDate " +
					" and SectionID=:SectionID "+
					" and EditionID=:EditionID "+
					" and PageID=:PageID "+
					" ";
				SetPageParameters();
				// SetPageParameters clears the list, so these two parameters must follow it.
				// LockAddr is the client address from REMOTE_ADDR.
				AddParameter("LockUser", m_strUserID);
				AddParameter("LockAddr", Request.ServerVariables["REMOTE_ADDR"]);
				// Updates every row matching the six keys, which includes each region's copy of
				// the page.
				m_sqlCmd.ExecuteNonQuery();
			}
			else
			{
				// 面の利用終了
				m_sqlCmd.CommandText= "update tPages " +
					" set LockUser='',LockTime='',LockAddr='' " +
					" where NewsID=:NewsID " +
					" and MediaID=:MediaID " +
					" and NewsDate=:NewsDate " +
					" and SectionID=:SectionID "+
					" and EditionID=:EditionID "+
					" and PageID=:PageID "+
					" ";
				SetPageParameters();
				m_sqlCmd.ExecuteNonQuery();
			}

			// On success the opener is not called back; the popup just closes.
			Response.Write(@"
				<script language='jscript'>
				window.close();
				</script>");
			Response.End();
		}

		/// <summary>
		/// Clears the shared command and binds the six page keys. Callers add any extra parameters
		/// after this.
		/// </summary>
		private void SetPageParameters()
		{
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			AddParameter("MediaID", m_strMediaID);
			AddParameter("NewsDate", m_strNewsDate);
			AddParameter("SectionID", m_strSectionID);
			AddParameter("EditionID", m_strEditionID);
			AddParameter("PageID", m_strPageID);
		}

		/// <summary>
		/// A null or empty value is bound as DBNull, so comparisons with it match no rows.
		/// </summary>
		private void AddParameter(string strName, string strValue)
		{
			System.Data.OracleClient.OracleParameter param = m_sqlCmd.Parameters.Add(strName, System.Data.OracleClient.OracleType.Char);
			param.Value = (strValue == null || strValue == "") ? (object)System.DBNull.Value : strValue;
		}

		/// <summary>
		/// Closes the connection opened in Page_Load.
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
