/*
 * Edits the notice text for one date in tNotice while holding a per-row lock on that date. Each
 * request opens a connection in Page_Load and closes it in Page_Unload, reusing one command for
 * every statement. A request carrying LockDate first releases that date's lock, and saves
 * NoticeValue when ACT is SAVE. SAVE and BACK then stop with m_bBack set. Otherwise the requested
 * date, today by default, goes to OpenNotice, which either reports another user's lock or takes
 * the lock itself.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Notice
{
	/// <summary>
	/// 連絡事項入力
	/// </summary>
	public class Notice : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		public string m_strUserID;
		public string m_strNewsDate;
		public string m_strLockDate;
		public string m_strNotice;
		public string m_strMessage;
		public bool m_bBack = false;

		//--------------------------------
		// ページ ロード処理
		//--------------------------------
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// SessionからUserIDを取得
			m_strUserID = (string)Session["UserID"];
			if (m_strUserID == null || m_strUserID.Trim() == "")
				Response.Redirect("../SessionTimeout.htm");

			// 操作タイプ
			string strAction = Request["ACT"];

			// 開いていた日付のロックを解除（登録の場合は連絡事項も保存）
			string strLockDate = Request["LockDate"];
			if (strLockDate != null && strLockDate != "")
			{
				bool bSave = (strAction == "SAVE");
				// Assigning '' stores NULL in Oracle, which OpenNotice's nvl turns into ' ' and
				// then into an empty, unlocked LockUser. The date is matched as yyyy/mm/dd text,
				// the form that m_strLockDate holds.
				m_sqlCmd.CommandText = "update tNotice "
					+ " set " + (bSave ? "NoticeValue = :NoticeValue, " : "") + "LockTime = '', LockUser = '', LockAddr = '' "
					+ " where to_char(NewsDate,'yyyy/mm/dd') = :NewsDate ";
				m_sqlCmd.Parameters.Clear();
				if (bSave)
					SetParameter("NoticeValue", Request["NoticeValue"]);
				SetParameter("NewsDate", strLockDate);
				m_sqlCmd.ExecuteNonQuery();
			}

			// 登録・戻る：メインメニューへ
			if (strAction == "SAVE" || strAction == "BACK")
			{
				m_bBack = true;
				return;
			}

			// 日付（既定は本日）
			m_strNewsDate = Request["NewsDate"];
			// Reformatting to yyyy/MM/dd makes the value match the to_char text in the SQL. Text
			// that Convert.ToDateTime cannot parse throws.
			if (m_strNewsDate == null || m_strNewsDate.Trim() == "")
				m_strNewsDate = DateTime.Today.ToString("yyyy/MM/dd");
			else
				m_strNewsDate = Convert.ToDateTime(m_strNewsDate).ToString("yyyy/MM/dd");

			OpenNotice();
		}

		//--------------------------------
		// 日付の連絡事項を読み込み、ロックする
		//--------------------------------
		private void OpenNotice()
		{
			// nvl keeps the string casts below from meeting DBNull.
			m_sqlCmd.CommandText = "select nvl(LockUser,' ') LockUser, nvl(NoticeValue,' ') NoticeValue "
				+ " from tNotice "
				+ " where to_char(NewsDate,'yyyy/mm/dd') = :NewsDate ";
			m_sqlCmd.Parameters.Clear();
			SetParameter("NewsDate", m_strNewsDate);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if (m_sqlDR.Read())
			{
				string strLockUser = ((string)m_sqlDR["LockUser"]).Trim();
				m_strNotice = ((string)m_sqlDR["NoticeValue"]).Trim();
				m_sqlDR.Close();

				// 別ユーザーが編集中なら編集中メッセージ表示
				if (strLockUser != "" && strLockUser != m_strUserID.Trim())
				{
					// Returning here leaves m_strLockDate unset and the lock untouched. A lock the
					// current user already holds falls through and is taken again with a new
					// LockTime.
					m_strMessage = "他のユーザーが連絡事項を入力中です";
					return;
				}

				// 編集中フラグを更新
				m_sqlCmd.CommandText = "update tNotice "
					+ " set LockTime = sysdate, LockUser = :LockUser, LockAddr = :LockAddr "
					+ " where to_char(NewsDate,'yyyy/mm/dd') = :NewsDate ";
			}
			else
			{
				m_sqlDR.Close();
				// The new row is inserted without NoticeValue, so the text is written only by the
				// SAVE update in Page_Load.
				m_strNotice = "";

				// 新規の場合は編集中で登録
				m_sqlCmd.CommandText = "insert into tNotice (NewsDate, LockTime, LockUser, LockAddr) "
					+ " values (to_date(:NewsDate,'yyyy/mm/dd'), sysdate, :LockUser, :LockAddr) ";
			}
			// The same three parameters serve both the update and the insert.
			m_sqlCmd.Parameters.Clear();
			SetParameter("LockUser", m_strUserID);
			SetParameter("LockAddr", Request.ServerVariables["REMOTE_ADDR"]);
			SetParameter("NewsDate", m_strNewsDate);
			m_sqlCmd.ExecuteNonQuery();
			m_strLockDate = m_strNewsDate;
		}

		// SQLパラメータを設定
		private void SetParameter(string p_strName, string p_strValue)
		{
			// A null, as from a missing request value, is sent as DBNull.Value, so the column is
			// set to NULL.
			m_sqlCmd.Parameters.Add(new OracleParameter(p_strName, (object)p_strValue ?? DBNull.Value));
		}

		//--------------------------------
		// ページ アンロード処理
		//--------------------------------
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
