/*
 * Backs the date list of the advert gallery search. Page_Load opens an Oracle connection, reads
 * the filter keys from the request, fills in a default date range, and looks up the media and
 * region names for display. LoadData then returns an open reader of page counts grouped by date,
 * section and edition within that range. It uses the same shared command and connection, so it
 * must be called after Page_Load and read before Page_Unload closes the connection.
 */
using System;
using System.Data.OleDb ;
using System.Data.OracleClient ;

namespace PELMERIO.ASPX
{
    // 概　要　：　主画面ーギャラリー検索
    public class AdvertDateListR : System.Web.UI.Page
    {
        private OracleConnection		m_sqlConn ;
		private OracleCommand			m_sqlCmd ;
		private OracleDataReader		m_sqlDR ;

        public string					m_strNewsID ;					// 誌名
		public string					m_strMediaID ;					// 媒体
		public string					m_strRegionID ;					// 地域
		public string					m_strDateType ;					// 検索日付区分
		public string					m_strDateBegin ;				// 検索開始日付
		public string					m_strDateEnd ;					// 検索終了日付
		public string					m_strMediaName ;				// 媒体名
		public string					m_strRegionName ;				// 地域名
		public string					m_strSectionID ;				// セクションID
		public string					m_strEditionID ;				// 版ID
        
        private void Page_Load(object sender, System.EventArgs e)
		{
            /**********************************************************************************
             * データベース接続用オブジェクトのインスタンス化
             **********************************************************************************/
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION) ;
			m_sqlCmd = new OracleCommand() ;
			m_sqlCmd.Connection = m_sqlConn ;
			m_sqlConn.Open() ;

			/**********************************************************************************
			 * 引渡しデータ処理
			 **********************************************************************************/
			m_strNewsID		= Request["NID"];
			m_strMediaID	= Request["MID"];
			m_strRegionID	= Request["RID"];
			m_strDateType	= Request["DTP"];
			m_strDateBegin	= Request["DTB"];
			m_strDateEnd	= Request["DTE"] ;
			m_strSectionID	= Request["SID"] ;
			m_strEditionID	= Request["EID"] ;

			// A missing or empty bound defaults to today for the start and seven days ahead for
			// the end. The yyyy/MM/dd text matches the to_char form used in LoadData, and
			// fixed-width dates in that form compare correctly as strings.
			if ( m_strDateBegin == null || m_strDateBegin == "" )
				m_strDateBegin = DateTime.Today.ToString("yyyy/MM/dd") ;
			if ( m_strDateEnd == null || m_strDateEnd == "" )
				m_strDateEnd = DateTime.Today.AddDays(7).ToString("yyyy/MM/dd") ;

            LoadInitialData();
		}

		private static void AddParameter(OracleParameterCollection parameters, string strName, string strValue)
		{
			OracleParameter param = new OracleParameter(strName, OracleType.Char) ;
			param.Value = ( strValue == null ) ? (object)DBNull.Value : strValue ;
			parameters.Add(param) ;
		}
		
		/// <summary>
		/// NID and MID are bound once for the media name query, then RID is appended for the region
		/// query, so the two statements must run in this order.
		/// </summary>
		private void LoadInitialData()
		{
			m_sqlCmd.Parameters.Clear() ;
			AddParameter(m_sqlCmd.Parameters, "NID", m_strNewsID) ;
			AddParameter(m_sqlCmd.Parameters, "MID", m_strMediaID) ;
			m_sqlCmd.CommandText = "select nvl(MediaName,' ') from mMedia where NewsID=:NID" 
				+ "   and MediaID=:MID " ;
			m_strMediaName = (String)m_sqlCmd.ExecuteScalar() ;

			AddParameter(m_sqlCmd.Parameters, "RID", m_strRegionID) ;
			m_sqlCmd.CommandText = "select RegionName from mRegion where NewsID=:NID" 
				+ "   and MediaID=:MID" 
				+ "   and RegionID=:RID " ;
			// With no matching region row, ExecuteScalar returns null and the field stays null.
			m_strRegionName = (String)m_sqlCmd.ExecuteScalar() ;
		}
		
		public OracleDataReader LoadData()
		{
			string strSQLbase ;
					
			// Groups the pages of one section and edition per date and counts them. AdvLockUser
			// takes the largest page lock user; since nvl maps a missing one to a single space,
			// any non-blank name outranks the blanks. FixedID becomes 'true' only when the
			// schedule flag is '1'.
			strSQLbase = "select t1.NewsDate, t1.SectionID, nvl(t2.SeriesID,' ')  SeriesID, t1.EditionID, " 
				+ " decode(nvl(t2.FixedID,'0'),'1','true','false') FixedID, " 
				+ " nvl(t2.LockUser,' ') LockUser, count(t1.PageID) PageCount, max(nvl(t1.LockUser,' ')) AdvLockUser " 
				+ " from tPages t1 " 
				+ " left join tSchedule t2 " 
				+ " on t1.NewsID = t2.NewsID " 
				+ " and t1.MediaID = t2.MediaID " 
				+ " and t1.RegionID = t2.RegionID " 
				+ " and t1.NewsDate = t2.NewsDate " 
				+ " and t1.SectionID = t2.SectionID " 
				+ " and t1.EditionID = t2.EditionID " 
				+ " where t1.NewsID=:NID" 
				+ "  and t1.MediaID=:MID" 
				+ "  and t1.RegionID=:RID" 
				+ "  and to_char(t1.NewsDate,'yyyy/mm/dd') >= :DTB"
				+ "  and to_char(t1.NewsDate,'yyyy/mm/dd') <= :DTE"
				+ "  and t1.SectionID=:SID"
				+ "  and t1.EditionID=:EID"
				+ "  group by t1.NewsDate,t1.SectionID,SeriesID,t1.EditionID,FixedID,t2.LockUser " 
				+ " order by t1.NewsDate,t1.SectionID,t1.EditionID " ;

			// Rebuilt from scratch because LoadInitialData left NID, MID and RID bound; both date
			// bounds are inclusive comparisons on the yyyy/mm/dd text.
			m_sqlCmd.Parameters.Clear() ;
			AddParameter(m_sqlCmd.Parameters, "NID", m_strNewsID) ;
			AddParameter(m_sqlCmd.Parameters, "MID", m_strMediaID) ;
			AddParameter(m_sqlCmd.Parameters, "RID", m_strRegionID) ;
			AddParameter(m_sqlCmd.Parameters, "DTB", m_strDateBegin) ;
			AddParameter(m_sqlCmd.Parameters, "DTE", m_strDateEnd) ;
			AddParameter(m_sqlCmd.Parameters, "SID", m_strSectionID) ;
			AddParameter(m_sqlCmd.Parameters, "EID", m_strEditionID) ;

			m_sqlCmd.CommandText = strSQLbase ;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// Returned open; it can be read only while m_sqlConn is open, which lasts until
			// Page_Unload.
			return m_sqlDR ;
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
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion

        private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close() ;
		}

	}
}
