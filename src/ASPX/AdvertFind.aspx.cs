/*
 * Reads the advert search parameters from the query string into public fields and fills defaults
 * from Constants where news, media, region, section or edition is null or blank. The date type and
 * the date range are kept exactly as given, and a blank news date becomes "". No database access
 * happens here.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX
{
	public class AdvertFind : System.Web.UI.Page
	{
		// 引数保管用
		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strRegionID;
		public string m_strDateType;
		public string m_strDateBegin;
		public string m_strDateEnd;
		public string m_strNewsDate;
		public string m_strSectionID;
		public string m_strEditionID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 指定された新聞、媒体、曜日の記事を求める。
			m_strNewsID = Request["NID"];
			m_strMediaID = Request["MID"];
			m_strRegionID = Request["RID"];
			m_strDateType = Request["DTP"];
			m_strDateBegin = Request["DTB"];
			m_strDateEnd = Request["DTE"];
			m_strNewsDate = Request["NDT"];
			m_strSectionID = Request["SID"];
			m_strEditionID = Request["EID"];
			// Blank includes whitespace only; for example, NID=" " falls back to the default news
			// ID.
			if( m_strNewsID == null || m_strNewsID.Trim()=="" ) m_strNewsID = Constants.IDS_NEWSID;
			if( m_strMediaID == null || m_strMediaID.Trim()=="" ) m_strMediaID = Constants.IDS_MEDIAID;
			if( m_strRegionID == null || m_strRegionID.Trim()=="" ) m_strRegionID = Constants.IDS_REGIONID;
			// Turns both null and whitespace-only into "", so later use never meets null for the
			// news date.
			if( m_strNewsDate == null || m_strNewsDate.Trim()=="" ) m_strNewsDate = "";
			if( m_strSectionID == null || m_strSectionID.Trim()=="" ) m_strSectionID = Constants.IDS_SECTIONID;
			if( m_strEditionID == null || m_strEditionID.Trim()=="" ) m_strEditionID = Constants.IDS_EDITIONID;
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
		}
		#endregion
	}
}
