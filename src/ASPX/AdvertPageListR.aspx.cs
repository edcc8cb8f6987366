/*
 * Prepares the page list for one edition (paper, media, region, date, section, edition). Page_Load
 * opens the shared connection, requires a session user and reads whether that user may omit
 * adverts. It then reads the keys from the query string, setting the date to today when none is
 * given, and LoadInitialData fetches the media name, the region name and the schedule-lock flag.
 * LoadData returns an open reader over the page rows on the shared command and connection. The
 * reader must be consumed and closed before that command is reused, and before Page_Unload closes
 * the connection.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX
{
	public class AdvertPageListR : System.Web.UI.Page
	{
		private System.Data.OracleClient.OracleConnection m_sqlConn;
		private System.Data.OracleClient.OracleCommand m_sqlCmd;
		private System.Data.OracleClient.OracleDataReader m_sqlDR;

		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strRegionID;
		public string m_strDateType;
		public string m_strDateBegin;
		public string m_strDateEnd;
		public string m_strNewsDate;
		public string m_strSectionID;
		public string m_strEditionID;
		/// <summary>
		/// The parsed form of the news date. SQL binds the string m_strNewsDate, not this value.
		/// </summary>
		public System.DateTime m_dtNewsDate;
		/// <summary>
		/// Set to 0 in LoadInitialData and changed nowhere in this class.
		/// </summary>
		public int m_nPageOffset;
		/// <summary>
		/// True when tSchedule holds a non-blank lock for the edition, meaning page building is in
		/// progress.
		/// </summary>
		public bool m_bPageBuilding;
		public string m_strMediaName;
		public string m_strRegionName;

		string m_strUserID;
		/// <summary>
		/// Read from mUsers; false when the user has no row.
		/// </summary>
		public bool m_bCanOmitAdvert;


		private void Page_Load(object sender, System.EventArgs e)
		{
			// DB接続初期化
			m_sqlConn = new System.Data.OracleClient.OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new System.Data.OracleClient.OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// セッションが確立されているかを確認する
			m_strUserID = (string)Session["UserID"];
			if( m_strUserID == null || m_strUserID.Trim()=="" )
				Response.Redirect("SessionTimeout.htm");
			// Trimmed so that the UserID parameter and later comparisons ignore surrounding
			// spaces.
			m_strUserID = m_strUserID.Trim();

			// 広告省略可能かどうかを読み出す
			string strSQL;
			// decode maps '1' to 'true' and every other value, including null, to 'false'.
			// bool.Parse therefore only ever sees those two strings; for example, '0' gives false.
			strSQL= 
				"select decode(nvl(CanOmitAdvert,'0'),'1','true','false') CanOmitAdvert from mUsers " +
				" where UserID = :UserID ";

			m_sqlCmd.CommandText= strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParameter("UserID", m_strUserID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if( m_sqlDR.Read() )
				m_bCanOmitAdvert = bool.Parse((string)m_sqlDR["CanOmitAdvert"]);
			else
				m_bCanOmitAdvert = false;
			m_sqlDR.Close();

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
			// With no date given, today's date is used and formatted as yyyy/MM/dd, such as
			// 2004/08/07, to match the to_char(...,'yyyy/mm/dd') comparisons in the queries.
			if( m_strNewsDate == null || m_strNewsDate == "" )
			{
				m_dtNewsDate = System.DateTime.Today;
				m_strNewsDate = m_dtNewsDate.ToString("yyyy/MM/dd");
			}
			else
				m_dtNewsDate = System.Convert.ToDateTime(m_strNewsDate);
			
			
			// 初期データを読み出す
			LoadInitialData();
		}

		/// <summary>
		/// One row per tPages row of the edition, ordered by PageID. A page with several
		/// bottom-type adverts appears once per such advert, because of the tAdvert join. Plane
		/// flags come back as 'true'/'false' strings. AdvPlane* holds the highest numeric plane
		/// value over the page's adverts, or 0 when the page has none. Missing genre, style or
		/// colour names fall back to the same constant.
		/// </summary>
		public System.Data.OracleClient.OracleDataReader LoadData()
		{
			string strSQL;
			strSQL = 
				"select t1.PageID,t1.SectionID,t1.EditionID,t1.StyleID, " +
				" nvl(t1.GenreID,' ') GenreID, " +
				" nvl(t2.GenreName,'"+Constants.IDS_PAGE_UNDEFINEDGENRE+"') GenreName, " +
				" nvl(t4.StyleName,'"+Constants.IDS_PAGE_UNDEFINEDGENRE+"') StyleName, " +
				" nvl(t3.ColorName,'"+Constants.IDS_PAGE_UNDEFINEDGENRE+"') ColorName, " +
				" decode(nvl(t3.PlaneC,'0'),'1','true','false') PlaneC, " +
				" decode(nvl(t3.PlaneM,'0'),'1','true','false') PlaneM, " +
				" decode(nvl(t3.PlaneY,'0'),'1','true','false') PlaneY, " +
				" decode(nvl(t3.PlaneK,'0'),'1','true','false') PlaneK, " +
				" nvl(t8.PlaneC,0) AdvPlaneC, " +
				" nvl(t8.PlaneM,0) AdvPlaneM, " +
				" nvl(t8.PlaneY,0) AdvPlaneY, " +
				" nvl(t8.PlaneK,0) AdvPlaneK, " +
				" nvl(t1.Stages,0) KijiStages, " +
				" nvl(t6.Stages,0) AdvStages, " +
				
				" nvl(t7.StageCount,0) TotalStages, " +
				
				" nvl(t1.LockUser,' ') LockUser " +

				" from tPages t1 " +
				" left join mGenre t2 " +
				" on t1.NewsID = t2.NewsID " +
				" and t1.MediaID = t2.MediaID " +
				" and t1.GenreID = t2.GenreID " +
				" left join mColor t3 " +
				" on t1.NewsID = t3.NewsID " +
				" and t1.ColorID = t3.ColorID " +
				" left join mStyle t4 " +
				" on t1.NewsID = t4.NewsID " +
				" and t1.StyleID = t4.StyleID " +
				" and t1.MediaID = t4.MediaID " +
				" left join tAdvert t5 " +
				" left join mAdvertLocation t6 " +
				" on t5.NewsID = t6.NewsID " +
				" and t5.MediaID = t6.MediaID " +
				" and t5.LocateID = t6.LocateID " +
				" and t5.AdvertType = t6.AdvertType " +
				" on t1.NewsID = t5.NewsID " +
				" and t1.MediaID = t5.MediaID " +
				" and t1.RegionID = t5.RegionID " +
				" and t1.NewsDate = t5.NewsDate " +
				" and t1.SectionID = t5.SectionID " +
				" and t1.EditionID = t5.EditionID " +
				" and t1.PageID = t5.PageID " +
				" and t5.AdvertType ='"+Constants.IDS_ADVERTTYPE_BOTTOM+"' " +
				
				" left join  (select t11.PageID, max(to_number(t12.PlaneC,'FM99')) PlaneC, " +
				" max(to_number(t12.PlaneM,'FM99')) PlaneM, " +
				" max(to_number(t12.PlaneY,'FM99')) PlaneY, " +
				" max(to_number(t12.PlaneK,'FM99')) PlaneK " +
				" from tAdvert t11 " +
				" inner join mColor t12 " +
				" on t11.NewsID=t12.NewsID " +	// 色情報と結合
				" and t11.ColorID=t12.ColorID " +
				" where t11.NewsID=:NewsID " +
				" and t11.MediaID =:MediaID " +
				" and t11.RegionID =:RegionID " +
				" and t11.NewsDate = :NewsDate " +
				" and t11.SectionID = :SectionID " +
				" and t11.EditionID = :EditionID " +
			
				" group by t11.PageID ) t8 " +

				" on t1.PageID=t8.PageID "+

				" left join mMedia t7 " +
				" on t1.NewsID = t7.NewsID " +
				" and t1.MediaID = t7.MediaID " +
				
				" where t1.NewsID = :NewsID " +
				" and t1.MediaID = :MediaID " +
				" and t1.RegionID = :RegionID " +
				" and to_char(t1.NewsDate,'yyyy/mm/dd') = :NewsDate " +
				" and t1.SectionID = :SectionID " +
				" and t1.EditionID = :EditionID " +
				" order by t1.PageID ";

			// 記事を読み出す
			m_sqlCmd.CommandText = strSQL;
			// Each named parameter appears in both the t8 subquery and the outer filter, and is
			// bound once here.
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			AddParameter("MediaID", m_strMediaID);
			AddParameter("RegionID", m_strRegionID);
			AddParameter("NewsDate", m_strNewsDate);
			AddParameter("SectionID", m_strSectionID);
			AddParameter("EditionID", m_strEditionID);
			// The reader stays open on the shared command, so the caller must close it before any
			// other statement runs on m_sqlCmd.
			m_sqlDR = m_sqlCmd.ExecuteReader();
			return m_sqlDR;
		}

		/// <summary>
		/// Three lookups run in sequence on the shared command, each clearing and rebinding its
		/// parameters first.
		/// </summary>
		private void LoadInitialData()
		{
			// 媒体名を取得
			m_sqlCmd.CommandText= "select nvl(MediaName,' ') from mMedia " +
				" where NewsID=:NewsID " +
				" and MediaID=:MediaID";
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			AddParameter("MediaID", m_strMediaID);
			// A missing media row leaves the name null; a null MediaName column becomes ' '
			// through nvl.
			m_strMediaName = (string)m_sqlCmd.ExecuteScalar();

			// 地域名を取得
			m_sqlCmd.CommandText= "select RegionName from mRegion" +
				" where NewsID=:NewsID "+
				" and MediaID=:MediaID "+
				" and RegionID=:RegionID ";
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			AddParameter("MediaID", m_strMediaID);
			AddParameter("RegionID", m_strRegionID);
			// A missing region row leaves m_strRegionName null.
			m_strRegionName = (string)m_sqlCmd.ExecuteScalar();

			m_nPageOffset = 0;	
			
			// ロックの有無の取得・・掲載面確定のためにはロックされていない事
			// ことが要件となる
			string strLockUser;
			m_sqlCmd.CommandText="select nvl(LockUser,' ') LockUser from tSchedule "+
				" where NewsID = :NewsID "+
				" and MediaID =:MediaID "+
				" and RegionID =:RegionID "+
				" and to_char(NewsDate,'yyyy/mm/dd') =:NewsDate "+
				" and SectionID = :SectionID "+
				" and EditionID = :EditionID ";
			m_sqlCmd.Parameters.Clear();
			AddParameter("NewsID", m_strNewsID);
			AddParameter("MediaID", m_strMediaID);
			AddParameter("RegionID", m_strRegionID);
			AddParameter("NewsDate", m_strNewsDate);
			AddParameter("SectionID", m_strSectionID);
			AddParameter("EditionID", m_strEditionID);
			
			// A missing schedule row gives null, which Convert.ToString turns into "", so the page
			// counts as not being built.
			strLockUser = Convert.ToString(m_sqlCmd.ExecuteScalar()).Trim();
			if( strLockUser.Trim() != "" )
				m_bPageBuilding = true;
			else
				m_bPageBuilding = false;
		}

		/// <summary>
		/// Binds the value as Char. Null or empty becomes DBNull, which matches no rows in the
		/// equality filters.
		/// </summary>
		private void AddParameter(string strName, string strValue)
		{
			System.Data.OracleClient.OracleParameter param = m_sqlCmd.Parameters.Add(strName, System.Data.OracleClient.OracleType.Char);
			param.Value = (strValue == null || strValue == "") ? (object)System.DBNull.Value : strValue;
		}

		/// <summary>
		/// Closes the connection shared by LoadInitialData and LoadData. Any reader from LoadData
		/// must be finished before this point.
		/// </summary>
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
