/*
 * Copies the page and search keys from the request into public fields for the initial gallery
 * editing screen; it opens no database connection and runs no query.
 */
using System;

namespace PELMERIO.ASPX
{
	// 概　要　：　記事のギャラリー編集（初期画面）
	public class AdvertEdit : System.Web.UI.Page
	{
		public  string					m_strNewsID ;					// 誌名
		public  string					m_strMediaID ;					// 媒体
		public  string					m_strRegionID ;					// 地域
		public  string					m_strDateType ;					// 検索日付区分
		public  string					m_strDateBegin ;				// 検索開始日付
		public  string					m_strDateEnd ;					// 検索終了日付
		public  string					m_strNewsDate ;					// 日付
		public  string					m_strSectionID ;				// セクションID
		public  string					m_strEditionID ;				// 版ID
		public  string					m_strPageID ;					// ページID
		public  string					m_strAction ;					// 記事編集フラグ

		/// <summary>
		/// Request[...] searches the query string, form, cookies and server variables and gives
		/// null for an absent key. No value is checked or converted, so a missing key stays null in
		/// its field.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			/**********************************************************************************
			 * 引渡しデータ処理
			 **********************************************************************************/
			m_strNewsID		= Request["NID"];
			m_strMediaID	= Request["MID"];
			m_strRegionID	= Request["RID"];
			m_strDateType	= Request["DTP"];
			m_strDateBegin	= Request["DTB"];
			m_strDateEnd	= Request["DTE"] ;
			m_strNewsDate	= Request["NDT"];
			m_strSectionID	= Request["SID"] ;
			m_strEditionID	= Request["EID"] ;
			m_strPageID		= Request["PID"] ;
			m_strAction		= Request["ACT"] ;
 		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
            InitializeComponent() ;
			base.OnInit(e) ;
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
	}
}
