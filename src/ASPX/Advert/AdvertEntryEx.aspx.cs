/*
 * Checks three kinds of lock for one edition of a newspaper and, if none blocks, rebuilds that
 * edition's advert rows from the advert patterns. Page_Load opens the shared Oracle connection,
 * reads six key values from the query string and requires a session user. It then checks, in
 * order, master maintenance on mNewsName, a schedule lock on tSchedule, and a page lock held by
 * another user on tPages. A blocking case writes a small HTML notice and ends the response.
 * Otherwise it deletes and reinserts the tAdvert rows, reloads the opener window and closes
 * itself, with SetKeyParameters rebinding the keys before each statement.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Advert
{
	public class AdvertEntryEx : System.Web.UI.Page
	{
		/// <summary>
		/// Opened at the start of Page_Load and closed in Page_Unload; every statement on this page
		/// runs through it.
		/// </summary>
		private System.Data.OracleClient.OracleConnection m_sqlConn;
		/// <summary>
		/// One command is reused for every statement, so its CommandText and Parameters must be
		/// replaced before each execution.
		/// </summary>
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader m_sqlDR;
		/// <summary>
		/// Raw query-string values with no validation; a missing or empty value is bound as DBNull
		/// by AddParameter.
		/// </summary>
		string m_strNewsID;
		string m_strMediaID;
		string m_strRegionID;
		string m_strNewsDate;
		string m_strSectionID;
		string m_strEditionID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// DB接続初期化
			m_sqlConn = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new System.Data.OracleClient.OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// The trailing comments show the expected formats, such as a slash-separated date and
			// a zero-padded edition code.
			m_strNewsID = Request["NID"];			// "1"
			m_strMediaID = Request["MID"];			// "1"
			m_strRegionID = Request["RID"];			// "1"
			m_strNewsDate = Request["NDT"];			// "2004/08/07";
			m_strSectionID = Request["SID"];		// "1"
			m_strEditionID = Request["EID"];		// "001"

			// ユーザーの認証
			string strUserID = (string)Session["UserID"];
			// Redirect ends the response, so a request without a session user reaches none of the
			// database checks.
			if( strUserID == null || strUserID.Trim()=="" )
				Response.Redirect("SessionTimeoutDLG.htm");

			// --- マスターのメンテナンス中確認
			m_sqlCmd.CommandText= "select nvl(LockUser,' ') LockUser from mNewsName " +
				" where NewsID=:NewsID " +
				" and rownum = 1 " +
				" order by LockUser desc ";
			// Clearing is required because the shared command may still hold parameters from a
			// previous statement.
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			// Convert.ToString turns a null result (no row) into "", and nvl turns a null LockUser
			// into ' ', which trims to "". Both cases mean "not locked".
			string strLockUser = Convert.ToString(m_sqlCmd.ExecuteScalar());
			// Any non-blank lock on the news master blocks the request, whoever holds it.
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
					</html>	");
				// Response.End stops the request here, so none of the later checks, deletes or
				// inserts run.
				Response.End();
			}
			
			// --- 面情報入力画面中確認
			m_sqlCmd.CommandText="select nvl(LockUser,' ') LockUser from tSchedule "+
				" where NewsID = :NewsID "+
				" and MediaID =:MediaID "+
				" and RegionID =:RegionID "+
				" and NewsDate =:NewsDate "+
				" and SectionID = :SectionID "+
				" and EditionID = :EditionID ";
			SetKeyParameters();
			strLockUser = Convert.ToString(m_sqlCmd.ExecuteScalar());
			// A schedule lock blocks everyone, including the current user.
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
					</html>");
				Response.End();
			}

			// --- 広告情報入力中確認
			m_sqlCmd.CommandText="select nvl(max(LockUser),' ') LockUser from tPages "+
				" where NewsID = :NewsID "+
				" and MediaID =:MediaID "+
				" and RegionID =:RegionID "+
				" and NewsDate =:NewsDate "+
				" and SectionID = :SectionID "+
				" and EditionID = :EditionID "+
				" and LockUser <> :LockUser ";
			// SetKeyParameters clears the list, so LockUser must be added after it, not before.
			SetKeyParameters();
			AddParameter("LockUser", strUserID);
			// The max aggregate always returns exactly one row, and nvl yields ' ' when no other
			// user's lock exists. The cast to string therefore gets a non-null value.
			strLockUser = (string)m_sqlCmd.ExecuteScalar();
			// The trimmed comparison repeats the SQL exclusion of the current user while ignoring
			// padding. For example, a stored 'userA ' against the session's 'userA' does not
			// block.
			if( strLockUser!=null && strLockUser.Trim() != "" && strUserID != null && strLockUser.Trim() != strUserID.Trim() )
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
					</html>");
				Response.End();
			}

			// --- 対象となる広告情報を削除する
			m_sqlCmd.CommandText= "delete from tAdvert " +
				" where NewsID=:NewsID " +
				" and MediaID=:MediaID " +
				" and RegionID=:RegionID " +
				" and NewsDate=:NewsDate " +
				" and SectionID=:SectionID "+
				" and EditionID=:EditionID "+
				" ";
			SetKeyParameters();
			m_sqlCmd.ExecuteNonQuery();

			// --- 新しい広告情報を登録する。
			string strSQL;
			// Builds one advert row per pattern and matching page. FileName joins these parts:
			// media ExternalID, the news date as mmdd, location ExternalID, '01', genre name, '.',
			// and the colour's file extension. With values AB, 2004/08/07, X1, G and pdf this
			// gives AB080701… more precisely 'AB0807X101G.pdf'. Oracle treats '' as null in
			// concatenation, so a missing part adds nothing. The nested joins attach mMedia and
			// mGenre to tPages before tPages joins the pattern. Filtering on t2 in the WHERE
			// clause drops patterns without a matching page, and only pages with one of the two
			// style constants are included.
			strSQL="insert into tAdvert "+
				" select " +

				"t1.NewsID,t1.MediaID,t2.RegionID,t2.NewsDate,t2.SectionID,t2.EditionID,t2.PageID,"+
				" t1.AdvertType,t1.LocateID,t1.ColorID,"+
				" rtrim(nvl(t3.ExternalID,'')) " + 
				" || trim(to_char(t2.NewsDate,'mmdd')) " +
				" || rtrim(nvl(t4.ExternalID,'')) " +
				" || '01' " +
				" || rtrim(nvl(t6.GenreName,'')) " +
				" || '.' " +
				" || rtrim(nvl(t5.FileExtension,'')) " +
				"FileName, "+
				" '' OwnerName,"+
				" '' Remark, "+
				" t1.GenreID " +

				" from mAdvertPattern t1 " +
				" left join tPages t2 " +
				" left join mMedia t3 " +
				" on t2.NewsID=t3.NewsID " +
				" and t2.MediaID=t3.MediaID " +
				" left join mGenre t6 " +
				" on t2.NewsID=t6.NewsID " +
				" and t2.MediaID=t6.MediaID " +
				" and t2.GenreID=t6.GenreID " +
				" on t1.NewsID=t2.NewsID " +
				" and t1.MediaID=t2.MediaID " +
				" and t1.GenreID=t2.GenreID " +
				" left join mAdvertLocation t4 " +
				" on t1.NewsID=t4.NewsID " +
				" and t1.MediaID=t4.MediaID " +
				" and t1.AdvertType=t4.AdvertType " +
				" and t1.LocateID=t4.LocateID " +
				" left join mColor t5 " +
				" on t1.NewsID=t5.NewsID " +
				" and t1.ColorID=t5.ColorID " +
				" where t2.NewsID=:NewsID " +
				" and t2.MediaID=:MediaID " +
				" and t2.RegionID=:RegionID " +
				" and t2.NewsDate=:NewsDate "+
				" and t2.SectionID=:SectionID " +
				" and t2.EditionID=:EditionID " +
				" and ( " +
				" t2.StyleID='"+Constants.IDN_STYLECODE_BLANKET+"' " +
				" or t2.StyleID='"+Constants.IDN_STYLECODE_LEAFLET+"'" +
				" )  ";

			m_sqlCmd.CommandText = strSQL;
			// The insert needs only the six key parameters, so no further parameters follow.
			SetKeyParameters();
			m_sqlCmd.ExecuteNonQuery();

			
			// The opener reloads to show the rebuilt adverts, and the popup closes itself.
			Response.Write("<script language='jscript'>window.opener.location.reload();window.close();</script>");
			Response.End();
		}

		/// <summary>
		/// Clears the shared command and binds the six edition keys. Any extra parameter must be
		/// added after this call.
		/// </summary>
		private void SetKeyParameters()
		{
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			AddParameter("MediaID", m_strMediaID);
			AddParameter("RegionID", m_strRegionID);
			AddParameter("NewsDate", m_strNewsDate);
			AddParameter("SectionID", m_strSectionID);
			AddParameter("EditionID", m_strEditionID);
		}

		/// <summary>
		/// Binds the value as Char. A null or empty value becomes DBNull, and a comparison against
		/// NULL matches no rows. With NID missing, the checks all read as unlocked and the delete
		/// and insert affect nothing.
		/// </summary>
		private void AddParameter(string strName, string strValue)
		{
			System.Data.OracleClient.OracleParameter param = m_sqlCmd.Parameters.Add(strName, System.Data.OracleClient.OracleType.Char);
			param.Value = (strValue == null || strValue == "") ? (object)System.DBNull.Value : strValue;
		}

		/// <summary>
		/// Releases the connection opened in Page_Load.
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}

		#region Web フォーム デザイナで生成されたコード 
		/// <summary>
		/// InitializeComponent attaches the Load and Unload handlers here, before base.OnInit, so
		/// that Page_Load and Page_Unload run.
		/// </summary>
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
