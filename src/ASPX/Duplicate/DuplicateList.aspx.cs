/*
 * Reads the news, media and region keys and a date range from the request into public fields. A
 * missing or empty key falls back to its default from Constants, while the date strings are kept
 * as given, which may be null. No database access happens here.
 */
using System;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO
{
	/// <summary>
	/// DuplicateList の概要の説明です｡
	/// </summary>
	public class DuplicateList : System.Web.UI.Page
	{
		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strRegionID;
		public string m_strDateBegin;
		public string m_strDateEnd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_strNewsID = Request["NewsID"];
			m_strMediaID = Request["MediaID"];
			m_strRegionID = Request["RegionID"];
			m_strDateBegin = Request["DateBegin"];
			m_strDateEnd = Request["DateEnd"];
			
			// Null and empty are treated alike, so both "?NewsID=" and an absent parameter give
			// Constants.IDS_NEWSID.
			if(m_strNewsID == null || m_strNewsID == "")
			{
				m_strNewsID = Constants.IDS_NEWSID;
			}
			if(m_strMediaID == null || m_strMediaID == "")
			{
				m_strMediaID = Constants.IDS_MEDIAID;
			}
			if(m_strRegionID == null || m_strRegionID == "")
			{
				m_strRegionID = Constants.IDS_REGIONID;
			}
		}

		#region Web フォーム デザイナで生成されたコード 
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです｡
		/// コード エディタで変更しないでください｡
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
