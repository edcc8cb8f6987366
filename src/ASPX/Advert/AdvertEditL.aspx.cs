/*
 * Loads the header details for one newspaper page before the editing screen shows it. The page is
 * identified by keys in the request. Page_Load runs a chain of Oracle queries on one shared
 * command and stores the results in public fields for the markup to read. The connection is opened
 * at the start of Page_Load and closed in Page_Unload, so every query runs inside that window. The
 * command's parameter list grows step by step instead of being rebuilt for each query, so the
 * queries must run in their current order; only the last one clears and rebuilds it.
 */
using System;
using System.Data.OleDb ;
using System.Data.OracleClient ;

namespace PELMERIO.ASPX.Advert
{
	// 概　要　：　記事のギャラリー編集画面
	public class AdvertEditL : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every query on this page shares it
		/// through m_sqlCmd.
		/// </summary>
		private OracleConnection		m_sqlConn ;
		private OracleCommand			m_sqlCmd ;
		/// <summary>
		/// Reused by three reads in turn, and each reader is closed before the next query runs on
		/// the same command.
		/// </summary>
		private OracleDataReader		m_sqlDR ;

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
		public  string					m_strNewsName ;					//  誌名
		public  string					m_strMediaName ;				// 媒体名
		public  string					m_strGenreName ;				// 紙面種類 
		public  DateTime				m_dtNewsDate ;					// 日付
		public  string					m_strStyleID ;					// 面ID
		public  string					m_strStyleName ;				// 面名
		/// <summary>
		/// Number of distinct pages in sections that sort before the current one in the same
		/// edition; it stays 0 when none are found.
		/// </summary>
		public  int						m_nPageOffset ;					// 面数
		public  string					m_strKijiColor ;				// カラー
		public  string					m_strGenreID ;					// 紙種 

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
			m_strNewsDate	= Request["NDT"];
			m_strSectionID	= Request["SID"] ;
			m_strEditionID	= Request["EID"] ;
			m_strPageID		= Request["PID"] ;
			// Convert.ToDateTime throws FormatException for text it cannot parse and yields
			// DateTime.MinValue for a null NDT.
			m_dtNewsDate	= Convert.ToDateTime(m_strNewsDate) ;
			m_strAction		= Request["ACT"] ;
 
			/**********************************************************************************
			 * 誌名を取得する
			 **********************************************************************************/
			string			strSQL ;
			strSQL = "select nvl(NewsName,' ')  NewsName from mNewsName "
				+ " where NewsID=:NID " ;

			// Cleared once here; the NID added now stays in the collection and is reused by every
			// following query up to the page-count step.
			m_sqlCmd.Parameters.Clear() ;
			AddParameter(m_sqlCmd.Parameters, "NID", m_strNewsID) ;
			m_sqlCmd.CommandText = strSQL ;
			// nvl turns a null name into a single space; when no row matches, ExecuteScalar
			// returns null and the field becomes null.
			m_strNewsName = (String)m_sqlCmd.ExecuteScalar() ;

			/**********************************************************************************
			 * 媒体を取得する
			 **********************************************************************************/
			strSQL = "select nvl(MediaName,' ') from mMedia "
				+ " where NewsID=:NID" 
				+ "   and MediaID=:MID " ;

			// Only MID is added here, because NID from the previous step is still bound, so this
			// query must run after the name lookup.
			AddParameter(m_sqlCmd.Parameters, "MID", m_strMediaID) ;
			m_sqlCmd.CommandText = strSQL ;
			m_strMediaName = (String)m_sqlCmd.ExecuteScalar() ;

			/**********************************************************************************
			 * 紙種（ジャンル）を取得する
			 **********************************************************************************/
			strSQL = "select nvl(t1.GenreName,' ') from mGenre t1, tPages t2 "
				+ " where t1.NewsID(+) = t2.NewsID " 
				+ "   and t1.MediaID(+) = t2.MediaID " 
				+ "   and t1.GenreID(+) = t2.GenreID " 
				+ "   and t2.NewsID=:NID" 
				+ "   and t2.MediaID=:MID"
				+ "   and t2.RegionID=:RID" 
				+ "    and t2.NewsDate=:NDT"
				+ "    and t2.SectionID=:SID"
				+ "    and t2.EditionID=:EID"
				+ "    and t2.PageID=:PID " ;

			// These five page keys join NID and MID to identify one tPages row; from here on the
			// collection holds all seven parameters, and the style and colour queries reuse them
			// without adding any.
			AddParameter(m_sqlCmd.Parameters, "RID", m_strRegionID) ;
			AddParameter(m_sqlCmd.Parameters, "NDT", m_strNewsDate) ;
			AddParameter(m_sqlCmd.Parameters, "SID", m_strSectionID) ;
			AddParameter(m_sqlCmd.Parameters, "EID", m_strEditionID) ;
			AddParameter(m_sqlCmd.Parameters, "PID", m_strPageID) ;
			m_sqlCmd.CommandText = strSQL ;
			// The (+) marks make mGenre the optional side of an outer join, so a page whose genre
			// has no master row still yields a single space as its name.
			m_strGenreName = (String)m_sqlCmd.ExecuteScalar() ;

			/**********************************************************************************
			 * 面情報を取得する
			 **********************************************************************************/
			strSQL = " select nvl(t1.StyleName,' ') StyleName, t2.StyleID from mStyle t1, tPages t2"
				+ " where t1.NewsID(+) = t2.NewsID"
				+ "  and t1.StyleID(+) = t2.StyleID"
				+ "  and t1.MediaID(+)= t2.MediaID"
				+ "  and t1.NewsID = :NID"
				+ "  and t2.MediaID = :MID"
				+ "  and t2.RegionID = :RID"
				+ "  and t2.NewsDate = :NDT"
				+ "  and t2.SectionID = :SID"
				+ "  and t2.EditionID = :EID"
				+ "  and t2.PageID = :PID " ;

			// Reuses the seven parameters bound above; if no row is read, m_strStyleID and
			// m_strStyleName stay null.
			m_sqlCmd.CommandText = strSQL ;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if ( m_sqlDR.Read() )
			{
				m_strStyleID	= (string)m_sqlDR["StyleID"];
				m_strStyleName	= (string)m_sqlDR["StyleName"];
			}
			m_sqlDR.Close();

			/**********************************************************************************
			 * 記事情報を取得する
			 **********************************************************************************/
			strSQL = "select nvl(t2.ColorName,' ') ColorName, nvl(t1.GenreID,' ') GenreID " 
				+ " from tPages t1, mColor t2 "
				+ " where t1.NewsID=t2.NewsID(+)"
				+ "  and t1.ColorID=t2.ColorID(+)"
				+ "  and t1.NewsID=:NID"
				+ "  and t1.MediaID=:MID"
				+ "  and t1.RegionID=:RID"
				+ "  and t1.NewsDate=:NDT"
				+ "  and t1.SectionID = :SID"
				+ "  and t1.EditionID = :EID"
				+ "  and t1.PageID = :PID " ;

			// With (+) on the mColor side, the page row is kept even when it has no colour master
			// row, and ColorName comes back as a single space.
			m_sqlCmd.CommandText = strSQL ;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if ( m_sqlDR.Read() )
			{
				m_strKijiColor = (string)m_sqlDR["ColorName"];
				m_strGenreID   = (string)m_sqlDR["GenreID"];
			}
			m_sqlDR.Close();

			/**********************************************************************************
			 * 面数を取得する
			 **********************************************************************************/
			m_nPageOffset = 0 ;
			// Counts pages in sections that sort before SID within the same edition; SectionID ||
			// PageID makes each section/page pair count once. For example, two earlier sections
			// holding 3 and 2 pages give an offset of 5.
			strSQL = "select EditionID,count(distinct SectionID || PageID) PageCount from tPages" 
				+ "  where NewsID=:NID" 
				+ "   and MediaID=:MID"
				+ "  and NewsDate=:NDT"
				+ "  and SectionID < :SID" 
				+ "  and EditionID = :EID"
				+ "  group by EditionID  " ;

			// Cleared and rebuilt with only the five names this query uses, which drops the RID
			// and PID bound earlier.
			m_sqlCmd.Parameters.Clear() ;
			AddParameter(m_sqlCmd.Parameters, "NID", m_strNewsID) ;
			AddParameter(m_sqlCmd.Parameters, "MID", m_strMediaID) ;
			AddParameter(m_sqlCmd.Parameters, "NDT", m_strNewsDate) ;
			AddParameter(m_sqlCmd.Parameters, "SID", m_strSectionID) ;
			AddParameter(m_sqlCmd.Parameters, "EID", m_strEditionID) ;
			m_sqlCmd.CommandText = strSQL ;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// Grouping by one fixed EditionID yields at most one row; no row means there are no
			// earlier pages, and the offset stays 0.
			if ( m_sqlDR.Read() )
				m_nPageOffset = Convert.ToInt32(m_sqlDR["PageCount"]) ;
			m_sqlDR.Close();
		}

		/// <summary>
		/// Binds every value as OracleType.Char and maps a null string to DBNull.Value, so a
		/// missing request key becomes SQL NULL, which matches no row in an equality test.
		/// </summary>
		private static void AddParameter(OracleParameterCollection parameters, string strName, string strValue)
		{
			OracleParameter param = new OracleParameter(strName, OracleType.Char) ;
			param.Value = ( strValue == null ) ? (object)DBNull.Value : strValue ;
			parameters.Add(param) ;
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

        /// <summary>
        /// Closes the connection opened in Page_Load at the end of the request.
        /// </summary>
        private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close() ;
		}

	}
}
