/*
 * Carries the list selection: Page_Load copies the search conditions and the chosen issue date,
 * section and edition from the request into public fields, with no defaults or checks, so any
 * absent value stays null.
 */
using System;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Basis
{
	//-<CLASS ID="BasisList">
	public class BasisList : System.Web.UI.Page
	{
		public string m_strNewsID;          // 紙ID
		public string m_strMediaID;         // 媒体ID
		public string m_strRegionID;        // 地域ID
		public string m_strDateType;        // 発行日種別
		public string m_strDateBegin;           // 検索対象発行日範囲開始
		public string m_strDateEnd;           // 検索対象発行日範囲終了
		public string m_strNewsDate;            // 選択された発行日
		public string m_strSectionID;       // 選択された版ID
		public string m_strEditionID;       // 選択された地域面ID

		//-<EVENTS id="EVENT-PAGE-LOAD">
		private void Page_Load(object sender, System.EventArgs e)
		{
			m_strNewsID=Request["NewsID"];
			m_strMediaID=Request["MediaID"];
			m_strRegionID=Request["RegionID"];
			m_strDateType=Request["DateType"];
			m_strDateBegin=Request["DateBegin"];
			m_strDateEnd= Request["DateEnd"];
			// These three identify one chosen issue; the search values above are carried alongside
			// them unchanged.
			m_strNewsDate=Request["NewsDate"];
			m_strSectionID=Request["SectionID"];
			m_strEditionID=Request["EditionID"];	

		}

		//-<EVENT NAME="WEBAPP.INITIALIZECOMPONENT-EVENTS">
		#region Web フォーム デザイナで生成されたコード
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは ASP.NET Web フォーム デザイナで必要です。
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
		}
		#endregion
	}
}
