/*
 * Sets or clears the edit lock on one tSchedule row from a popup window and answers only with a
 * short script. With ACT=OPEN it first requires a session user. A blank section inserts a new row
 * already locked, with the default section and edition. Otherwise it refuses with a notice while
 * master maintenance, another schedule editor or an ad-entry lock is active, and if none applies
 * it stamps the user, address and time on the row. Every other ACT clears the lock, and CLOSE also
 * reloads the opener's list page.
 */
namespace PELMERIO.ASPX.Schedule
{
	using System;
	using System.Data.OracleClient;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		PageWait の概要の説明です。
	/// </summary>
	public class PageWait : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every query goes through m_sqlCmd on it.
		/// </summary>
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;

		public string				m_strNewsID;
		public string				m_strMediaID;
		public string				m_strNewsDate;
		public string				m_strSectionID;
		public string				m_strEditionID;
		public string				m_strUserID;
		public string				m_strDateType;
		public string				m_strDateBegin;
		public string				m_strDateEnd;

		// データベースの初期化を含む、サーバーへの要求ごとに必要な処理
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn						= new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd						= new OracleCommand();
			m_sqlCmd.Connection	= m_sqlConn;
			m_sqlConn.Open();

			// QueryStringからの値取得
			m_strNewsID					= Request["NID"];
			m_strMediaID				= Request["MID"];
			m_strNewsDate				= Request["NDT"];
			m_strSectionID			= Request["SID"];
			m_strEditionID			= Request["EID"];

			// SessionからStaffIDを取得
			m_strUserID					= (string)Session["UserID"];


			// 日付情報取得
			m_strDateType	= Request["DateType"];
			m_strDateBegin= Request["DateBegin"];
			m_strDateEnd	= Request["DateEnd"];
			// 操作タイプ
			string	strAction = Request["ACT"];

			string	strSQL;
			string	strUserID;
			// Only the exact value OPEN takes the lock. Null or any other value goes to the
			// clearing branch.
			if(strAction == "OPEN")						// 印画担当者への返却ボタンをクリック時
			{
				// sessionタイムアウト
				if((m_strUserID == null) || (m_strUserID.Trim() == ""))
				{
					// Response.Redirect ends the response, so nothing below runs without a session
					// user.
					Response.Redirect("SessionTimeoutDLG.htm");
				}

				// SID must be present, or Trim throws. A blank section marks a new schedule: a row
				// is inserted with the default section and edition, locked to this user at once,
				// and the lock checks are skipped.
				if(m_strSectionID.Trim() == "")						// 新規の場合はデフォルト値登録
				{
					m_strSectionID		= Constants.IDS_SECTIONID;
					m_strEditionID		= Constants.IDS_EDITIONID;
					strSQL = "insert into tSchedule "
						+ " (NewsID,MediaID,NewsDate,SectionID,EditionID,LockTime,LockUser,LockAddr) "
						+ " values ( :NewsID"
						+ ",:MediaID"
						+ ",:NewsDate"
						+ ",:SectionID"
						+ ",:EditionID"
						+ ", sysdate"
						+ ",:LockUser"
						+ ",:LockAddr ) "
						;
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					SetKeyParameters(m_sqlCmd.Parameters);
					SetParameter(m_sqlCmd.Parameters, "LockUser", m_strUserID);
					SetParameter(m_sqlCmd.Parameters, "LockAddr", Request.ServerVariables["REMOTE_ADDR"]);
					m_sqlCmd.ExecuteNonQuery();
				}
				else
				{

				#region		upd-欧文アクセス制限の為の修正

					// A non-blank LockUser on the newspaper's mNewsName row means master
					// maintenance is in progress. The page shows a notice, calls the opener's
					// goBack and ends.
					strSQL = " select nvl(LockUser,' ')  LockUser  from mNewsName " 
						+ " where NewsID=:NewsID " 
						+ " and rownum = 1 " 
						+ " order by LockUser desc "
						;
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					SetParameter(m_sqlCmd.Parameters, "NewsID", m_strNewsID);
					m_sqlDR = m_sqlCmd.ExecuteReader();
					if(m_sqlDR.Read())
					{
						string strOOUser = (string)m_sqlDR["LockUser"];
						if(strOOUser.Trim() != "")
						{
							Response.Write(@"
								<html><title>メンテナンス中...</title>
								<table height='100%' align='center'><tr><td>
									<IMG SRC='../icon/ic_constrction.gif' ></td>
								<td><font size='+1' >
									&nbsp;ただいまマスターメンテナンス中です
								</font></td></tr>
								<tr><td align='center' colspan=2>
									<input type='button' value='&nbsp;&nbsp;OK&nbsp;&nbsp;' onclick='window.close()' style='font-size:100%;'>
								</td></tr></table>
								<script language='jscript'>
								window.opener.goBack();
								</script></html>	"
								);
							Response.End();
						}
					}
					m_sqlDR.Close();

				#endregion	upd-欧文アクセス制限の為の修正

					// schedule中が編集中かどうかチェック
					strSQL				= "select nvl(LockUser,' ')  LockUser " 
						+ "from tSchedule "
						+ "where NewsID = :NewsID "
						+ "  and MediaID =:MediaID "
						+ "  and NewsDate =:NewsDate "
						+ "  and SectionID = :SectionID "
						+ "  and EditionID = :EditionID "
						;
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					SetKeyParameters(m_sqlCmd.Parameters);
					// ExecuteScalar yields null when no schedule row exists, which passes the
					// check. Only a lock held by a different user (compared after trimming)
					// blocks, so the user can take their own lock again.
					strUserID			= (string)m_sqlCmd.ExecuteScalar();
					// 別ユーザーが編集中なら編集中メッセージ表示
					if((strUserID != null) && (strUserID.Trim() != "") && (m_strUserID != null) && (strUserID.Trim() != m_strUserID.Trim()))
					{
						Response.Write(@"
							<html><title>面建て作業中...</title>
							<table height='100%' align='center'>
							<tr><td>
								<IMG SRC='../icon/ic_shinnyukinshi.gif' height='32'>
							</td><td ><font size='+1'>
								&nbsp;他のユーザーが面建て作業中です
							</font></td></tr>
							<tr><td align='center' colspan=2>
								<input type='button' value='&nbsp;&nbsp;OK&nbsp;&nbsp;' onclick='window.close()' style='font-size:100%;'>
							</td></tr>
							</table>
							<script language='jscript'>
							window.opener.goBack();
							</script></html>");
						Response.End();
					}
		
					// tPages中が編集中かどうかチェック
					strSQL				= "select nvl(max(LockUser),' ')  LockUser " 
						+ "from tPages "
						+ "where NewsID = :NewsID "
						+ "  and MediaID =:MediaID "
						+ "  and NewsDate =:NewsDate "
						+ "  and SectionID = :SectionID "
						+ "  and EditionID = :EditionID "
						;
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					SetKeyParameters(m_sqlCmd.Parameters);
					m_sqlDR			= m_sqlCmd.ExecuteReader();
					if(m_sqlDR.Read())
					{
						strUserID		= (string)m_sqlDR["LockUser"];
						if((strUserID != null) && (strUserID.Trim() != ""))
						{
							Response.Write(@"
								<html><title>広告情報入力中...</title>
								<table height='100%' align='center'>
								<tr><td>
									<IMG SRC='../icon/ic_shinnyukinshi.gif' height='32'></td>
								<td ><font size='+1'>
									&nbsp;他のユーザーが広告情報を入力中です
								</font></td></tr>
								<tr><td align='center' colspan=2>
									<input type='button' value='&nbsp;&nbsp;OK&nbsp;&nbsp;' onclick='window.close()' style='font-size:100%;'>
								</td></tr></table>
								<script language='jscript'>
								window.opener.goBack();
								</script></html>");
							Response.End();
						}
					}
					m_sqlDR.Close();

					// 編集中フラグを更新
					strSQL = "update tSchedule "
						+ " set LockTime = sysdate, "
						+ " LockUser = :LockUser, "
						+ " LockAddr = :LockAddr "
						+ " where NewsID = :NewsID "
						+ " and MediaID =:MediaID "
						+ " and NewsDate =:NewsDate "
						+ " and SectionID = :SectionID "
						+ " and EditionID = :EditionID "
						;
					m_sqlCmd.CommandText = strSQL;
					m_sqlCmd.Parameters.Clear();
					SetParameter(m_sqlCmd.Parameters, "LockUser", m_strUserID);
					SetParameter(m_sqlCmd.Parameters, "LockAddr", Request.ServerVariables["REMOTE_ADDR"]);
					SetKeyParameters(m_sqlCmd.Parameters);
					m_sqlCmd.ExecuteNonQuery();
				}				

			}
			else														// 編集画面を閉じる場合
			{
				// 新規の場合はデフォルト値登録
				if(m_strSectionID == "")
					m_strSectionID		= Constants.IDS_SECTIONID;
				// Only an exact empty string is replaced. A null key stays null, binds as DBNull
				// and matches no row.
				if(m_strEditionID == "")
					m_strEditionID		= Constants.IDS_EDITIONID;

				// 編集中フラグをクリア
				strSQL = "update tSchedule "
					+ " set LockTime='',LockUser='',LockAddr='' "
					+ " where NewsID = :NewsID "
					+ " and MediaID = :MediaID "
					+ " and NewsDate = :NewsDate "
					+ " and SectionID = :SectionID "
					+ " and EditionID = :EditionID "
					;
				// Assigning '' stores null in Oracle, which releases the lock that the OPEN checks
				// look for.
				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				SetKeyParameters(m_sqlCmd.Parameters);
				m_sqlCmd.ExecuteNonQuery();
			}

			// CLOSE reloads the opener's parent with ScheduleList, carrying the paper, media and
			// date range. OPEN and other actions only close the popup.
			if(strAction == "CLOSE")					// 編集画面を閉じる場合
			{
				// 親画面を更新する
				Response.Write("<script language='jscript'>window.opener.parent.location.replace('ScheduleList.aspx?NewsID=" 
					+ EncodeQueryValue(m_strNewsID) + "&MediaID=" + EncodeQueryValue(m_strMediaID) + "&DateType=" + EncodeQueryValue(m_strDateType) + "&DateBegin=" + EncodeQueryValue(m_strDateBegin) 
					+ "&DateEnd=" + EncodeQueryValue(m_strDateEnd) + "');window.close();</script>");
			}
			else
			{
				// 親画面を閉じない
				Response.Write("<script language='jscript'>window.close();</script>");
			}
			// Ends the response so no page markup follows the script.
			Response.End();
		}


		// SQLパラメータを設定
		private static void SetParameter(OracleParameterCollection p_params, string p_strName, string p_strValue)
		{
			p_params.Add(p_strName, OracleType.Char).Value = (p_strValue == null) ? (object)DBNull.Value : p_strValue;
		}


		// 紙面キーのSQLパラメータを設定
		private void SetKeyParameters(OracleParameterCollection p_params)
		{
			// The insert, the lock checks, the update and the clear all find the row by these five
			// values.
			SetParameter(p_params, "NewsID", m_strNewsID);
			SetParameter(p_params, "MediaID", m_strMediaID);
			SetParameter(p_params, "NewsDate", m_strNewsDate);
			SetParameter(p_params, "SectionID", m_strSectionID);
			SetParameter(p_params, "EditionID", m_strEditionID);
		}


		// QueryString用に値をエンコード
		internal static string EncodeQueryValue(string p_strValue)
		{
			// Null becomes an empty string. HttpUtility.UrlEncode leaves apostrophes unencoded, so
			// they become %27 to keep the value from closing the single-quoted script string it is
			// placed in. For example, "a b'c" becomes "a+b%27c".
			if (p_strValue == null)
				return "";
			return HttpUtility.UrlEncode(p_strValue).Replace("'", "%27");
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
