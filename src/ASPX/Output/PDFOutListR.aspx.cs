/*
 * Code-behind for a page that lists and edits the page rows (tPages) of one section and edition of
 * a newspaper issue on one date. Page_Load opens one connection and fills the shared command's key
 * parameters from the query string. It then calls LoadInitialData, which reads the media name and
 * the page offset. Every later query and edit reuses that command, so its @NewsID, @MediaID,
 * @NewsDate, @SectionID and @EditionID select the rows each statement touches. The edit methods
 * keep PageID as a two-digit string and renumber neighbouring rows so the sequence stays
 * contiguous.
 */
namespace PELMERIO
{
    using System;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.Data;
	using System.Data.SqlClient;

	/// <summary>
	///    PdfOutList ‚Ì ‚Ü‚Æ‚ß‚‚Å‚·B
	/// </summary>
	public class PDFOutListR : System.Web.UI.Page
	{
		private SqlConnection m_sqlConn    ;
		/// <summary>
		/// One command is shared by every method, so parameters added by any call stay attached for
		/// all later statements on this request.
		/// </summary>
		private SqlCommand    m_sqlCmd     ;
		/// <summary>
		/// Holds the most recent reader; LoadData hands this same open reader to its caller.
		/// </summary>
		private SqlDataReader m_sqlDR      ;

		public string          m_strNewsID    ;
		public string          m_strMediaID   ;
		public string          m_strNewsDate  ;
		public string          m_strSectionID ;
		public string          m_strEditionID ;
		public string          m_strDeviceID  ;
		/// <summary>
		/// Count of pages in earlier sections of this edition, or 0 when none are found or the
		/// media lookup fails.
		/// </summary>
		public int             m_nPageOffset  ; 

		public string          m_strMediaName ;
		public DateTime        m_dtNewsDate   ;

		private DataTable      m_dtStyle      ;
		private DataTable      m_dtColor      ;


		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new SqlConnection( Constants.IDS_CONNECTION );
			m_sqlCmd  = new SqlCommand();
			m_sqlCmd.Connection = m_sqlConn;
			// The connection stays open for the whole request and is closed in Page_Unload.
			m_sqlConn.Open();
			
			m_strNewsID    = Request["NewsID"]    ;
			m_strMediaID   = Request["MediaID"]   ;
			m_strNewsDate  = Request["NewsDate"]  ;
			m_strSectionID = Request["SectionID"] ;
			m_strEditionID = Request["EditionID"] ;
			m_strDeviceID  = Request["DeviceID"]  ;
			// Empty query values fall back to defaults, so the five key parameters set below are
			// populated before any query runs.
			if ( m_strNewsID == "" )
				m_strNewsID = Constants.IDS_NEWSID;
			if ( m_strMediaID == "" )
				m_strMediaID = Constants.IDS_MEDIAID;
			if ( m_strNewsDate == "" )
			{
				m_dtNewsDate  = DateTime.Today;
				// The date is re-formatted as yyyy/MM/dd so the @NewsDate parameter carries the
				// same date as m_dtNewsDate.
				m_strNewsDate = m_dtNewsDate.ToString("yyyy/MM/dd");
			}
			else
				m_dtNewsDate = Convert.ToDateTime(m_strNewsDate);
			if ( m_strSectionID == "" )
				m_strSectionID = Constants.IDS_SECTIONID;
			if ( m_strEditionID == "" )
				m_strEditionID = Constants.IDS_EDITIONID;
			if ( m_strDeviceID == "" )
				m_strDeviceID = "CTP";

			SetParameter("@NewsID",    m_strNewsID);
			SetParameter("@MediaID",   m_strMediaID);
			SetParameter("@NewsDate",  m_strNewsDate);
			SetParameter("@SectionID", m_strSectionID);
			SetParameter("@EditionID", m_strEditionID);

			LoadInitialData();
		}

		/// <summary>
		/// Adds the parameter on first use and only overwrites its value afterwards, because adding
		/// the same name again to the shared command would create a duplicate. Null becomes "", so
		/// each parameter always has a value.
		/// </summary>
		private void SetParameter(string p_strName, string p_strValue)
		{
			string strValue = (p_strValue == null) ? "" : p_strValue;

			if ( m_sqlCmd.Parameters.Contains(p_strName) )
				m_sqlCmd.Parameters[p_strName].Value = strValue;
			else
				m_sqlCmd.Parameters.Add(new SqlParameter(p_strName, strValue));
		}

		private void LoadInitialData()
		{
			string strSQL;

			// ƒ}ƒXƒ^“Ç‚Ýž‚Ý
			strSQL = "select MediaID,MediaName " +
					 "from mMedia " +
					 " where NewsID=@NewsID " +
					 " and MediaID=@MediaID;";
			m_sqlCmd.CommandText = strSQL;

			// On a miss the reader and connection are closed and a message is left in Session for
			// another page to show; the offset query is skipped.
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if ( m_sqlDR.Read() == false )
			{
				m_sqlDR.Close();
				m_sqlConn.Close();
				Session["ErrorMessage"] = "媒体名情報を取得できませんでした｡";
			}
			else
			{
				m_strMediaName = (string)m_sqlDR["MediaName"];
				m_sqlDR.Close();

				m_nPageOffset = 0;
				// Counts the pages of this edition whose SectionID sorts before the current one.
				// EditionID is fixed by the WHERE, so the grouping yields at most one row. For
				// example, with 8 pages in section 01 and 4 in section 02, requesting section 03
				// gives an offset of 12.
				strSQL = "select top 1 EditionID,count(PageID) as PageCount " +
						 "from tPages " +
						 " where NewsID=@NewsID " +
						 "  and MediaID=@MediaID " +
						 " and NewsDate=@NewsDate " +
						 " and SectionID < @SectionID " +
						 " and EditionID = @EditionID " +
						 " group by EditionID ; ";
				m_sqlCmd.CommandText = strSQL;

				m_sqlDR = m_sqlCmd.ExecuteReader();
				if ( m_sqlDR.Read() == true )
					m_nPageOffset = (int)(m_sqlDR["PageCount"]);
				m_sqlDR.Close();
			}

		}

		public SqlDataReader LoadData()
		{
			string strSQL;

			// Missing names for genre, style and color all fall back to the same undefined-genre
			// constant. Missing output statuses fall back to '0' and missing times to ''.
			strSQL = "select t1.PageID, " +
					 "       IsNull(t1.GenreID,'') as GenreID, " +
					 "       rtrim(IsNull(t2.GenreName,'"+Constants.IDS_PAGE_UNDEFINEDGENRE+"')) as GenreName, " +
					 "       rtrim(isnull(t2.PDFFileID,'')) as PDFFileID, " +
					 "       IsNull(t1.StyleID,'') as StyleID, " +
					 "       IsNull(t4.StyleName,'"+Constants.IDS_PAGE_UNDEFINEDGENRE+"') as StyleName, " +
					 "       IsNull(t1.ColorID,'') as ColorID, " +
					 "       IsNull(t3.ColorName,'"+Constants.IDS_PAGE_UNDEFINEDGENRE+"') as ColorName, " +
					 "       IsNull(t3.PlaneC,0) as PlaneC, " +
					 "       IsNull(t3.PlaneM,0) as PlaneM, " +
					 "       IsNull(t3.PlaneY,0) as PlaneY, " +
					 "       IsNull(t3.PlaneK,0) as PlaneK, " +
					 "       rtrim(IsNull(t1.CTPOutStatC,'0')) as OutputStatusC, " +
					 "       rtrim(IsNull(t1.CTPOutStatM,'0')) as OutputStatusM, " +
					 "       rtrim(IsNull(t1.CTPOutStatY,'0')) as OutputStatusY, " +
					 "       rtrim(IsNull(t1.CTPOutStatK,'0')) as OutputStatusK, " +
					 "       IsNull(t1.CTPOutTimeC,'') as OutputTimeC, " +
					 "       IsNull(t1.CTPOutTimeM,'') as OutputTimeM, " +
					 "       IsNull(t1.CTPOutTimeY,'') as OutputTimeY, " +
					 "       IsNull(t1.CTPOutTimeK,'') as OutputTimeK, " +
					 "       rtrim(IsNull(t1.BuildBasis,'0')) as BuildBasis, " +
					 "       rtrim(isnull(t1.PDFOutStat,'0')) as PDFOutStat, " +
					 "       isnull(t1.PDFOutTime,'') as PDFOutTime " +
					 "  from tPages t1 " +
					 "  left join mGenre t2 " +
					 "  on t1.NewsID = t2.NewsID " +
					 "  and t1.MediaID = t2.MediaID " +
					 "  and t1.GenreID = t2.GenreID " +
					 "  left join mColor t3 " +
					 "  on t1.NewsID = t3.NewsID " +
					 "  and t1.ColorID = t3.ColorID " +
					 "  left join mStyle t4 " +
					 "  on t1.NewsID = t4.NewsID " +
					 "  and t1.StyleID = t4.StyleID " +
					 "  and t1.MediaID = t4.MediaID " +
					 "  where t1.NewsID = @NewsID " +
					 "  and t1.MediaID = @MediaID " +
					 "  and t1.NewsDate = @NewsDate " +
					 "  and t1.SectionID = @SectionID " +
					 "  and t1.EditionID = @EditionID " +
					 "  and (t1.SourceEditionID is null or t1.SourceEditionID=@EditionID) " +
					 "  order by t1.PageID ";
			m_sqlCmd.CommandText = strSQL;

			// The reader is returned still open on the shared connection. The caller must finish
			// with it before another command runs on this connection. The connection is closed at
			// unload.
			m_sqlDR = m_sqlCmd.ExecuteReader();
			return m_sqlDR;
		}

		public DataTable LoadStyle()
		{
			string strSQL = "select StyleID,StyleName from mStyle ";
			// The adapter gets its own connection from the connection string rather than the
			// shared one, so it can run while a LoadData reader is open. Fill opens and closes
			// that connection itself.
			SqlDataAdapter da = new SqlDataAdapter(strSQL,Constants.IDS_CONNECTION);			
			m_dtStyle = new DataTable();
			da.Fill(m_dtStyle);
			return m_dtStyle;
		}

		public DataTable LoadColor()
		{	
			// Like LoadStyle, this reads every row without filtering by news or media.
			string strSQL = "select ColorID,ColorName from mColor ";
			SqlDataAdapter da = new SqlDataAdapter(strSQL,Constants.IDS_CONNECTION);			
			m_dtColor = new DataTable();
			da.Fill(m_dtColor);
			return m_dtColor;
		}

		private void InsertPage(string p_strPageID,string p_strGenreID)
		{
			string strSQL;

			SetParameter("@PageID",  p_strPageID);
			SetParameter("@GenreID", p_strGenreID);

			// Shifts every page at or after @PageID up by one, then inserts the new row at the
			// freed number. The numeric increment is padded back to two characters, so '09'
			// becomes '10' and '03' becomes '04'.
			strSQL = "update tPages " +
					 " set PageID=right('00' + rtrim(convert(char(2),PageID+1)),2) " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID " +
					 "   and PageID >= @PageID ;";

			strSQL   += "insert into tPages (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,GenreID,StyleID) " +
					    " select top 1 @NewsID,@MediaID,@NewsDate,@SectionID,@EditionID,@PageID,@GenreID,StyleID " +
						" from mStyle " +
						" where IsDefault=1 ;";

            m_sqlCmd.CommandText = strSQL;

            m_sqlCmd.ExecuteNonQuery();
			// This closes the shared connection, so no other command can run on it after
			// InsertPage in this request.
			m_sqlConn.Close();
		}
		
		private void InsertPastPage(string p_strTargetPage,string p_strSourcePage)
		{
			string strSQL, strNewPageID, strWhere;
			int nSrcPageID    = Convert.ToInt16(p_strSourcePage);
			int nTargetPageID = Convert.ToInt16(p_strTargetPage);

			SetParameter("@SourcePage", p_strSourcePage);

			strWhere = " NewsID = @NewsID " +
					   "   and MediaID = @MediaID " +
					   "   and NewsDate = @NewsDate " +
					   "   and SectionID = @SectionID " +
					   "   and EditionID = @EditionID ";
			// The source row is parked at 'ZZ' first so the renumbering below cannot collide with
			// it or include it. At the end the parked row takes @NewPageID.
			strSQL   = "update tPages set PageID='ZZ' " +
					   " where "+strWhere +
					   "   and PageID = @SourcePage ;";
			if ( nSrcPageID < nTargetPageID )  // ZŠŒû“®
			{
				// Moving a page down the list: removing the source pulls later pages back by one,
				// so the target drops by one. With source 02 and target 05, the new number is 04.
				// Rows 03 and 04 become 02 and 03, then ZZ becomes 04.
				nTargetPageID--;
				strNewPageID = nTargetPageID.ToString("00");
				strSQL      += "update tPages " +
							   " set PageID=right('00' + rtrim(convert(char(2),PageID-1)),2) " +
							   " where "+strWhere +
							   "   and PageID between @SourcePage and @NewPageID ";
			}
			else   // ‰ºû“®
			{
				// Moving a page up the list: with source 05 and target 02, rows 02 to 04 become 03
				// to 05 and ZZ becomes 02. The range ends at the source, which is now ZZ, so it is
				// not shifted.
				strNewPageID = p_strTargetPage;
				strSQL      += "update tPages " +
							   " set PageID=right('00' + rtrim(convert(char(2),PageID+1)),2) " +
							   " where "+strWhere +
							   "   and PageID between @NewPageID and @SourcePage ";
			}
			SetParameter("@NewPageID", strNewPageID);
			strSQL += "update tPages set PageID = @NewPageID " +
					  " where "+strWhere +
					  "   and PageID = 'ZZ';";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();

		
		}

		/// <summary>
		/// Inserts a new page after the given one. Given '07', the new page is created as '08'
		/// through InsertPage, which also closes the connection.
		/// </summary>
		private void AppendPage(string p_strPageID,string p_strGenreID)
		{
			int nPageID;

			nPageID = Convert.ToInt16(p_strPageID);
			nPageID++;
			string strLastPageID = nPageID.ToString("00");
			InsertPage(strLastPageID,p_strGenreID);
		}

		private void AppendPage(string p_strGenreID)
		{
			string strSQL;

			SetParameter("@GenreID", p_strGenreID);

			// Appends after the highest existing PageID in a single statement, cross-joined with
			// the default style. If the key has no pages yet, the grouped select returns no row
			// and nothing is inserted.
			strSQL = "insert into tPages (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,GenreID,StyleID) " +
					 " select NewsID,MediaID,NewsDate,SectionID,EditionID,right('00' + rtrim(convert(char(2),max(PageID)+1)),2), " +
					 "        @GenreID,t2.StyleID " +
					 " from tPages, " +
					 " (select top 1 StyleID from mStyle where IsDefault=1) t2 " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID " +
					 " group by NewsID,MediaID,NewsDate,SectionID,EditionID,t2.StyleID ";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		
		}

		/// <summary>
		/// Moves the source page to just after the target. With target 03 and source 06, this calls
		/// InsertPastPage('04','06'), which takes the move-up branch and makes the moved page 04.
		/// </summary>
		private void AppendPastPage(string p_strTargetPage,string p_strSourcePage)
		{
			int nTargetPageID;

			nTargetPageID = Convert.ToInt16(p_strTargetPage);
			nTargetPageID++;
			string strLastPageID = nTargetPageID.ToString("00");
			InsertPastPage(strLastPageID,p_strSourcePage);
		}

		private void DeletePage(string p_strPageID)
		{
			string strSQL;

			SetParameter("@PageID", p_strPageID);

			// Deletes the page, then closes the gap. Deleting 03 from pages 01 to 05 turns 04 and
			// 05 into 03 and 04.
			strSQL = "delete from tPages " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID " +
					 "   and PageID = @PageID ";

			strSQL    += "update tPages " +
						 " set PageID=right('00' + rtrim(convert(char(2),PageID-1)),2) " +
						 " where NewsID = @NewsID " +
						 "   and MediaID = @MediaID " +
						 "   and NewsDate = @NewsDate " +
						 "   and SectionID = @SectionID " +
						 "   and EditionID = @EditionID " +
						 "   and PageID >= @PageID ;";

            m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		}

		private void UpdateGenreID(string p_strPageID,string p_strGenreID)
		{
			string strSQL;

			SetParameter("@PageID",  p_strPageID);
			SetParameter("@GenreID", p_strGenreID);

			// Like UpdateStyleID and UpdateColorID, this changes one column of a single page,
			// chosen by the shared key plus @PageID.
			strSQL = "update tPages " +
					 " set GenreID = @GenreID " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID " +
					 "   and PageID = @PageID ";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		}

		private void UpdateStyleID(string p_strPageID,string p_strStyleID)
		{
			string strSQL;

			SetParameter("@PageID",  p_strPageID);
			SetParameter("@StyleID", p_strStyleID);

			strSQL = "update tPages " +
					 " set StyleID = @StyleID " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID " +
					 "   and PageID = @PageID ";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		}

		private void UpdateColorID(string p_strPageID,string p_strColorID)
		{
			string strSQL;

			SetParameter("@PageID",  p_strPageID);
			SetParameter("@ColorID", p_strColorID);

			strSQL = "update tPages " +
					 " set ColorID = @ColorID " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID " +
					 "   and PageID = @PageID ";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		}

		private void LoadPagePattern(string p_strPatternName)
		{
			string strSQL;

			SetParameter("@PatternName", p_strPatternName);

			// Replaces every page of the current key with the rows of the named pattern. Page
			// numbers, genre, style and color come from mPattern, while date, section and edition
			// come from the current parameters.
			strSQL = "delete from tPages " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and NewsDate = @NewsDate " +
					 "   and SectionID = @SectionID " +
					 "   and EditionID = @EditionID ;";

			strSQL += "insert into tPages " +
					  " (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,GenreID,StyleID,ColorID) " +
					  " select NewsID,MediaID,@NewsDate,@SectionID,@EditionID,PageID,GenreID,StyleID,ColorID " +
					  " from mPattern " +
					  " where NewsID = @NewsID " +
					  "   and MediaID = @MediaID " +
					  "   and PatternName = @PatternName ;";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		}

		private void LoadDayOfWeekPattern(string p_strNewsDate)
		{
			int nDayOfWeek;
			string strSQL;
			DateTime dtDateParsed;

			// DayOfWeek runs from Sunday as 0 to Saturday as 6. The number is written into the SQL
			// text as an integer.
			dtDateParsed = DateTime.Parse(p_strNewsDate);
			nDayOfWeek   = (int)dtDateParsed.DayOfWeek;

			// Unlike LoadPagePattern, this deletes nothing first, so the pattern rows are added to
			// any existing pages. If no pattern name matches the weekday, the subquery is null and
			// no rows are inserted.
			strSQL = " insert into tPages " +
					 " (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,GenreID,StyleID,ColorID) " +
					 " select NewsID,MediaID,@NewsDate,@SectionID,@EditionID,PageID,GenreID,StyleID,ColorID " +
					 " from mPattern " +
					 " where NewsID = @NewsID " +
					 "   and MediaID = @MediaID " +
					 "   and PatternName = ( select top 1 PatternName " +
					 "                       from mPatternName " +
					 "                       where NewsID = @NewsID " +
					 "                         and MediaID = @MediaID " +
					 "                         and DayOfWeek = "+nDayOfWeek+" ) ; ";

			m_sqlCmd.CommandText = strSQL;
            m_sqlCmd.ExecuteNonQuery();
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// This releases the shared connection opened in Page_Load, including when LoadData's
			// reader was left open.
			m_sqlConn.Close();
		}

		#region HGW •É‚³‚ê‚½ ƒR[ƒh

		override protected void OnInit(EventArgs e)
		{
			// The handlers are attached before base.OnInit so that Page_Load and Page_Unload are
			// registered for this request.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			this.Load   += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
