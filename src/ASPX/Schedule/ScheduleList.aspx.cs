/*
 * Reads the newspaper, media and date range from the query string into public fields and runs no
 * database query. A missing or empty NewsID or MediaID is replaced with its constant default.
 */
namespace PELMERIO
{
	using System;
	using System.Data.OracleClient;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		ScheduleList の概要の説明です。
	/// </summary>
	public class ScheduleList : System.Web.UI.Page
	{
		public string				m_strNewsID;
		public string				m_strMediaID;
		public string				m_strDateType;
		public string				m_strDateBegin;
		public string				m_strDateEnd;

		// データベースの初期化を含む、サーバーへの要求ごとに必要な処理
		private void Page_Load(object sender, System.EventArgs e)
		{
			// QueryStringからの値取得
			m_strNewsID					= Request["NewsID"];
			m_strMediaID				= Request["MediaID"];

			// 日付情報取得
			m_strDateType	= Request["DateType"];
			// Date values pass through unchanged, null included; only the two IDs below get
			// defaults.
			m_strDateBegin= Request["DateBegin"];
			m_strDateEnd	= Request["DateEnd"];

			// 初期値設定
			if((m_strNewsID == null) || (m_strNewsID == ""))
			{
				m_strNewsID				= Constants.IDS_NEWSID;
			}
			if((m_strMediaID == null) || (m_strMediaID == ""))
			{
				m_strMediaID			= Constants.IDS_MEDIAID;
			}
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
		}
		#endregion
	}
}
