/*
 * Reads the news, media, section, edition, date-type and date-range values from the short query
 * keys NI, MI, ND, SI, EI, DT, DB and DE into public fields that the page's markup can read, with
 * no database access.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.OutputStatus
{
	/// <summary>
	/// OutputStatus の概要の説明です。
	/// </summary>
	public class OutputStatus : System.Web.UI.Page
	{
		public	string	m_strNewsID;
		public	string	m_strMediaID;
		public	string	m_strNewsDate;
		public	string	m_strSectionID;
		public	string	m_strEditionID;
		public	string	m_strDateType;
		public	string	m_strDateBegin;
		public	string	m_strDateEnd;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// パラメータに値がセットされていない場合デフォルト値のセット
			m_strNewsID = Request["NI"];
			m_strMediaID = Request["MI"];
			m_strNewsDate = Request["ND"];
			m_strSectionID = Request["SI"];
			m_strEditionID = Request["EI"];
			m_strDateType = Request["DT"];
			m_strDateBegin = Request["DB"];
			m_strDateEnd = Request["DE"];

			// An absent or empty value is replaced by its default from Constants; NewsDate,
			// DateBegin and DateEnd have no default and stay null when absent.
			if (m_strNewsID == null || m_strNewsID == "")
			{
				m_strNewsID = Constants.IDS_NEWSID;
			}
			if (m_strMediaID == null || m_strMediaID == "")
			{
				m_strMediaID = Constants.IDS_MEDIAID;
			}
			if (m_strSectionID == null || m_strSectionID == "")
			{
				m_strSectionID = Constants.IDS_SECTIONID;
			}
			if (m_strEditionID == null || m_strEditionID == "")
			{
				m_strEditionID = Constants.IDS_EDITIONID;
			}
			if (m_strDateType == null || m_strDateType == "")
			{
				m_strDateType = "2";		// 校了日を参照日付のデフォルトとする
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
		/// 設計サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
