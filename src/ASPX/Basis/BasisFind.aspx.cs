/*
 * Collects the search conditions for the page: Page_Load copies news, media, region, date-type and
 * date-range values from the request, replacing a missing or blank news, media or region ID with a
 * Constants value. NMConv splits one "entry=value" line, and NMComparer orders NMConv objects by
 * either part through IComparer.
 */
using System;
using System.Collections;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Basis
{
	public class NMConv
	{
		public NMConv(string p_strLine)
		{
			// Only the first two pieces are kept, so "a=b=c" gives entry "a" and value "b"; a line
			// with no '=' throws IndexOutOfRangeException when the value is read.
			string[] strBuf = p_strLine.Split('=');
			m_strEntry=strBuf[0];
			m_strValue=strBuf[1];
		}
		public string  m_strEntry;
		public string  m_strValue;
	}

	public class NMComparer : IComparer
	{
		//-<PROPERTY ID="Key" TYPE="SortKey">
		public enum SortKey
		{
		Value,
		Entry
		}

		/// <summary>
		/// Entry is the default sort order; set Key to Value before sorting to order by the value
		/// part instead.
		/// </summary>
		public SortKey Key = SortKey.Entry;
		public int Compare(Object x, Object y)
		{
			int retCP = 0;

			NMConv comp1 = (NMConv)x;
			NMConv comp2 = (NMConv)y;
			// Any argument that is not an NMConv throws InvalidCastException; String.Compare is
			// culture-sensitive and puts a null string before a non-null one.
			if (Key == SortKey.Value)
				retCP = String.Compare(comp1.m_strValue, comp2.m_strValue);
			else
				if (Key ==SortKey.Entry)
					retCP =String.Compare(comp1.m_strEntry, comp2.m_strEntry);
			return retCP;
		}
	}


	//-<CLASS ID="BasisFind">
	public class BasisFind : System.Web.UI.Page
	{
		public string m_strNewsID;          // 紙ID
		public string m_strMediaID;         // 媒体ID
		public string m_strRegionID;        // 地域ID
		public string m_strDateType;        // 発行日種別
		public string m_strDateBegin;           // 検索対象発行日範囲開始
		public string m_strDateEnd;           // 検索対象発行日範囲終了

		//-<EVENTS id="EVENT-PAGE-LOAD">

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_strNewsID=Request["NewsID"];
			m_strMediaID=Request["MediaID"];
			m_strRegionID=Request["RegionID"];
			m_strDateType=Request["DateType"];
			m_strDateBegin=Request["DateBegin"];
			m_strDateEnd= Request["DateEnd"];
			// Trim is used only for the blank check, so a non-blank ID is stored untrimmed, and
			// the date fields stay null when absent.
			if (m_strNewsID == null || m_strNewsID.Trim() == "")
				m_strNewsID = Constants.IDS_NEWSID;
			if (m_strMediaID == null || m_strMediaID.Trim() == "")
				m_strMediaID = Constants.IDS_MEDIAID;
			if (m_strRegionID == null || m_strRegionID.Trim() == "")
				m_strRegionID = Constants.IDS_REGIONID;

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
