/*
 * Shows the bottom-advert settings of one page (a tPages row) for editing. Page_Load reads the
 * page key from the query string and opens one Oracle connection that every query shares. It then
 * calls LoadInitialData before LoadData: the first fills names, style, genre and the count of
 * earlier pages, and the second fills the advert fields from a saved tAdvert row or, failing that,
 * from the genre's mAdvertPattern default. The style and page parity then decide whether the
 * bottom advert is editable and which sub ID applies. LoadLocation and LoadColor return lookup
 * tables on their own connections, and Page_Unload closes the shared one.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.OracleClient;
using System.Data.Sql;

namespace PELMERIO.ASPX.Advert
{
	/// <summary>
	/// AdvertEditRU の概要の説明です。
	/// </summary>
	public class AdvertEditRU : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlSelect RowHeight;
		/// <summary>
		/// Opened in Page_Load and reused by every query in LoadInitialData and LoadData; the
		/// reader is closed after each query before CommandText is replaced.
		/// </summary>
		private OracleConnection	m_sqlConn;
		private OracleCommand		m_sqlCmd;
		private OracleDataReader	m_sqlDR;

		/// <summary>
		/// Page key from the query string; the seven values pick one tPages row and are bound to
		/// the query parameters of the same names.
		/// </summary>
		public string		m_strNewsID;
		public string		m_strMediaID;
		public string		m_strRegionID;
		public string		m_strNewsDate;
		public string		m_strSectionID;
		public string		m_strEditionID;
		public string		m_strPageID;

		/// <summary>
		/// Display names from the first query of LoadInitialData; they stay null if no page row
		/// matched.
		/// </summary>
		public string		m_strMediaName;
		public string		m_strRegionName;

		/// <summary>
		/// Parsed form of m_strNewsDate, or today when NDT is empty.
		/// </summary>
		public DateTime		m_dtNewsDate;

		public string		m_strAdvertID;
		/// <summary>
		/// True once LoadData has found either a saved bottom advert or a pattern default;
		/// LoadData's second query runs only while it is false.
		/// </summary>
		public bool			m_bPrintFlag;
		public string		m_strFileID;
		public string		m_strLocateID;
		public string		m_strColorID;
		public string		m_strOwnerName;
		public string		m_strComment;
		/// <summary>
		/// C, M, Y and K planes of the advert's colour; each comes from a decode that yields the
		/// text true or false, so bool.Parse only ever sees one of those two.
		/// </summary>
		public bool			m_bPlaneC;
		public bool			m_bPlaneM;
		public bool			m_bPlaneY;
		public bool			m_bPlaneK;
		/// <summary>
		/// The advert location's stages, the page's own Stages and the media's StageCount; each is
		/// 0 when the joined value is null.
		/// </summary>
		public int			m_nAdvStages;
		public int			m_nKijiStages;
		public int			m_nTotalStages;

		/// <summary>
		/// The media's ExternalID, and the ExternalID of the first bottom-type row found in
		/// mAdvertLocation.
		/// </summary>
		public string		m_strExMediaID;
		public string		m_strExAdvertID;		

		/// <summary>
		/// Month and day of the page date as four digits, format MMdd.
		/// </summary>
		public string		m_strMMDD;

		/// <summary>
		/// Filled by LoadInitialData; m_strStyleID drives the spread rules at the end of Page_Load.
		/// </summary>
		public string		m_strGenreName;
		public string		m_strGenreID;
		public string		m_strStyleID;
		public string		m_strStyleName;

		/// <summary>
		/// Number of distinct section/page pairs in earlier sections of the same edition, or 0 when
		/// there are none.
		/// </summary>
		public int			m_nPageOffset;

		/// <summary>
		/// Whether the bottom advert may be edited, and its sub ID; both are set from the style and
		/// page parity at the end of Page_Load.
		/// </summary>
		public bool			m_bBottomEditable;

		public string		m_strSubID;

		/// <summary>
		/// Empty when a saved advert was loaded, a non-empty marker when the pattern default was
		/// used, and left null when neither query returned a row.
		/// </summary>
		public string		m_strModify;

		#region Web フォーム デザイナで生成されたコード 
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The connection stays open for the whole request and is closed in Page_Unload.
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd  = new OracleCommand();
            m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			// A missing key arrives as null; AddParam then binds it as NULL, so the equality
			// filters match no rows and the fields keep their defaults.
			m_strNewsID		= Request["NID"];
			m_strMediaID	= Request["MID"];
			m_strRegionID	= Request["RID"];
			m_strNewsDate	= Request["NDT"];
			m_strSectionID	= Request["SID"];
			m_strEditionID	= Request["EID"];
			m_strPageID		= Request["PID"];

			// Only an empty NDT falls back to today, formatted yyyy/MM/dd. A supplied NDT is bound
			// as given, so LoadData's to_char(NewsDate,'yyyy/mm/dd') comparison matches only when
			// NDT is written in that same form.
			if(m_strNewsDate == "")
			{
				m_dtNewsDate	= System.DateTime.Today;
				m_strNewsDate	= m_dtNewsDate.ToString("yyyy/MM/dd");
			}
			else
			{
				m_dtNewsDate	= System.Convert.ToDateTime(m_strNewsDate);
			}

				// Must run before the style checks below, because it is what sets m_strStyleID.
				LoadInitialData();

			m_strMMDD				= System.Convert.ToDateTime(m_strNewsDate).ToString("MMdd");

			// Uses only the request keys, not the results of LoadInitialData.
			LoadData();

			// Spread styles A and C: only even pages own an editable bottom advert, and odd pages
			// get none and an empty sub ID. AdvertEntry copies an even page's bottom advert onto
			// the next page for these styles. Example: PID 03 gives 3 % 2 = 1, so the advert is
			// not editable.
			if(m_strStyleID == Constants.IDN_STYLECODE_SPREAD_A ||
			   m_strStyleID == Constants.IDN_STYLECODE_SPREAD_C)
			{
				if(System.Convert.ToInt16(m_strPageID) % 2 != 0)
				{
					m_bBottomEditable = false;
					m_strSubID			= "";
				}
				else
				{
					m_bBottomEditable = true;
					m_strSubID			= "01";
				}
			}
			else if(m_strStyleID == Constants.IDN_STYLECODE_SPREAD_B)
			{
				// Style B: every page is editable; even pages use sub ID 01 and odd pages 02, so
				// PID 05 gives 02.
				m_bBottomEditable = true;
				if(System.Convert.ToInt16(m_strPageID) % 2 == 0)
				{
					m_strSubID = "01";
				}
				else
				{
					m_strSubID = "02";
				}
			}
			else
			{
				// Any other style: one editable bottom advert with sub ID 01.
				m_bBottomEditable = true;
				m_strSubID = "01";
			}

		}

		/// <summary>
		/// Binds a value by name and turns null into DBNull.Value, so an absent query-string key
		/// becomes SQL NULL; the queries in this page and LoadLocation and LoadColor all bind
		/// through it.
		/// </summary>
		private static void AddParam(OracleParameterCollection prms, string strName, string strValue)
		{
			prms.AddWithValue(strName, (object)strValue ?? DBNull.Value);
		}

		/// <summary>
		/// Runs three queries in order on the shared command: page names and style, the bottom
		/// location's external ID, then the page offset.
		/// </summary>
		private void LoadInitialData()
		{
			string	strSQL;

			// The master tables are outer-joined with (+), so a page whose media, region, genre or
			// style is missing still returns a row. nvl turns those nulls into a single space, so
			// the string casts succeed and Trim yields an empty string.
			strSQL =   "select	nvl(t4.GenreID,' ') GenreID," +
					 "	nvl(t4.GenreName,' ') GenreName,		" +
					 "	nvl(t3.RegionName,' ') RegionName,		" +
					 "	nvl(t2.MediaName,' ') MediaName,		" +
					 "	nvl(t2.ExternalID,' ') ExternalID,	" +
					 "	nvl(t1.StyleID,' ') StyleID,	" +
					 "	nvl(t5.StyleName,' ') StyleName	" +
					 "from												" +
					 "	tPages t1,									" +
					 "	mMedia t2,									" +
					 "	mRegion t3,									" +
					 "	mGenre t4,									" +
					 "	mStyle t5									" +
					 "where												" +
					 "	t1.NewsID		= t2.NewsID(+)				" +
					 "	and t1.MediaID		= t2.MediaID(+)				" +
					 "	and t1.NewsID		= t3.NewsID(+)				" +
					 "	and t1.MediaID		= t3.MediaID(+)				" +
					 "	and t1.RegionID		= t3.RegionID(+)			" +
					 "	and t1.NewsID		= t4.NewsID(+)				" +
					 "	and t1.MediaID		= t4.MediaID(+)				" +
					 "	and t1.GenreID		= t4.GenreID(+)				" +
					 "	and t1.NewsID		= t5.NewsID(+)				" +
					 "	and t1.MediaID		= t5.MediaID(+)				" +
					 "	and t1.StyleID		= t5.StyleID(+)				" +
					 "	and t1.NewsID		= :NID		" +
					 "	and t1.MediaID	= :MID	" +
					 "	and t1.RegionID	= :RID	" +
					 "	and t1.NewsDate		= :NDT	" +
					 "	and t1.SectionID	= :SID	" +
					 "	and t1.EditionID	= :EID	" +
					 "	and t1.PageID		= :PID		" +
					 "";
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParam(m_sqlCmd.Parameters, "NID", m_strNewsID);
			AddParam(m_sqlCmd.Parameters, "MID", m_strMediaID);
			AddParam(m_sqlCmd.Parameters, "RID", m_strRegionID);
			AddParam(m_sqlCmd.Parameters, "NDT", m_strNewsDate);
			AddParam(m_sqlCmd.Parameters, "SID", m_strSectionID);
			AddParam(m_sqlCmd.Parameters, "EID", m_strEditionID);
			AddParam(m_sqlCmd.Parameters, "PID", m_strPageID);
			m_sqlDR					= m_sqlCmd.ExecuteReader();
			// Only the first row is read; if no page matches, these fields stay null.
			if(m_sqlDR.Read())
			{ 
				m_strGenreName	= ((string)m_sqlDR["GenreName"]).Trim();
				m_strMediaName	= ((string)m_sqlDR["MediaName"]).Trim();
				m_strRegionName	= ((string)m_sqlDR["RegionName"]).Trim();
				m_strExMediaID	= ((string)m_sqlDR["ExternalID"]).Trim();
				m_strGenreID	= ((string)m_sqlDR["GenreID"]).Trim();
				m_strStyleID	= ((string)m_sqlDR["StyleID"]).Trim();
				m_strStyleName	= ((string)m_sqlDR["StyleName"]).Trim();
			}
			m_sqlDR.Close();

			// Takes one row (rownum = 1) of any bottom-type location, without filtering on news or
			// media; if none exists, m_strExAdvertID stays null.
			strSQL =	" select nvl(ExternalID,' ') ExternalID "	+
						" from mAdvertLocation "	+ 
						" where AdvertType='" + Constants.IDS_ADVERTTYPE_BOTTOM + "' "	+ 
						" and rownum = 1 ";
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlDR					= m_sqlCmd.ExecuteReader();
			if(m_sqlDR.Read())	m_strExAdvertID = ((string)m_sqlDR["ExternalID"]).Trim();
			m_sqlDR.Close();

			// Reset first so that a query with no matching rows leaves an offset of 0.
			m_nPageOffset = 0;
			// Counts distinct SectionID || PageID values in sections that sort before the current
			// one within the same edition. For example, section 01 with pages 01 to 03 and current
			// section 02 gives 3. Grouping by one fixed EditionID yields at most one row.
			strSQL =	"select EditionID,count(distinct SectionID || PageID) PageCount" + 
						" from tPages" +
						" where NewsID=:NID " +
						"	and MediaID=:MID " +
						"	and RegionID=:RID " +
						"	and NewsDate=:NDT " +
						"	and SectionID < :SID " +
						"	and EditionID = :EID " +
						" group by EditionID " +
						"";
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParam(m_sqlCmd.Parameters, "NID", m_strNewsID);
			AddParam(m_sqlCmd.Parameters, "MID", m_strMediaID);
			AddParam(m_sqlCmd.Parameters, "RID", m_strRegionID);
			AddParam(m_sqlCmd.Parameters, "NDT", m_strNewsDate);
			AddParam(m_sqlCmd.Parameters, "SID", m_strSectionID);
			AddParam(m_sqlCmd.Parameters, "EID", m_strEditionID);
			m_sqlDR					= m_sqlCmd.ExecuteReader();
			if(m_sqlDR.Read())	m_nPageOffset = System.Convert.ToInt32(m_sqlDR["PageCount"]);
			m_sqlDR.Close();

		}

		/// <summary>
		/// Loads the page's bottom advert: a saved tAdvert row if one exists, otherwise the default
		/// that mAdvertPattern gives for the page's genre.
		/// </summary>
		public void LoadData()
		{
			string	strSQL;

			// t8 is the page row with its media's StageCount, and t7 is every bottom advert with
			// its colour planes and location stages. t7 is outer-joined to t8, so an existing page
			// with no bottom advert still yields one row whose LocateID is a single space.
			strSQL =		  "select 	" +
					  "	nvl(t7.LocateID,' ') LocateID," +
					  "	nvl(t7.ColorID,' ') ColorID,		" +
					  "	nvl(t7.FileName,' ') FileName,		" +
					  "	nvl(t7.OwnerName,' ') OwnerName,	" +
					  "	nvl(t7.Remark,' ') Remark,	" +
					  "	decode(nvl(t7.PlaneC,'0'),'1','true','false') PlaneC,	" +
					  "	decode(nvl(t7.PlaneM,'0'),'1','true','false') PlaneM,	" +
					  "	decode(nvl(t7.PlaneY,'0'),'1','true','false') PlaneY,	" +
					  "	decode(nvl(t7.PlaneK,'0'),'1','true','false') PlaneK,	" +
					  "	nvl(t8.Stages,0) Stages," +
					  "	nvl(t8.StageCount,0) TotalStages," +
					  "	nvl(t7.Stages,0) AdvStages	" +
					  "from							" +
					  "	( " +
					  "		select" +
					  "			t3.NewsID,	" +
					  "			t3.MediaID,	" +
					  "			t3.RegionID,	" +
					  "			t3.NewsDate,	" +
					  "			t3.SectionID,	" +
					  "			t3.EditionID,	" +
					  "			t3.PageID,	" +
					  "			t3.Stages,	" +
					  "			t4.StageCount " +
					  "		from" +
					  "			tPages t3,	" +
					  "			mMedia t4 " +
					  "		where" +
					  "			    t3.NewsID		= :NID " +
					  "			and t3.MediaID		= :MID " +
					  "			and t3.RegionID		= :RID " +
					  "			and to_char(t3.NewsDate,'yyyy/mm/dd')	= :NDT " +
					  "			and t3.SectionID	= :SID " +
					  "			and t3.EditionID	= :EID " +
					  "			and t3.PageID		= :PID " +
					  "			and t3.NewsID = t4.NewsID(+) " +
					  "			and t3.MediaID = t4.MediaID(+) " +
					  "	) t8," +
					  "	(" +
					  " 		select" +
					  "			t1.NewsID,	" +
					  "			t1.MediaID,	" +
					  "			t1.RegionID,	" +
					  "			t1.NewsDate,	" +
					  "			t1.SectionID,	" +
					  "			t1.EditionID,	" +
					  "			t1.PageID,	" +
					  "			t1.LocateID,	" +
					  "			t1.ColorID,	" +
					  "			t1.FileName,	" +
					  "			t1.OwnerName,	" +
					  "			t1.Remark,	" +
					  "			t6.PlaneC,	" +
					  "			t6.PlaneM,	" +
					  "			t6.PlaneY,	" +
					  "			t6.PlaneK,	" +
					  "			t6.Stages " +
					  "		from" +
					  "			tAdvert t1, " +
					  "			(" +
					  "			 	select" +
					  "					t2.NewsID,	" +
					  "					t2.ColorID,	" +
					  "					t2.PlaneC,	" +
					  "					t2.PlaneM,	" +
					  "					t2.PlaneY,	" +
					  "					t2.PlaneK,	" +
					  "					t5.Stages,	" +
					  "					t5.MediaID,	" +
					  "					t5.AdvertType,	" +
					  "					t5.LocateID " +
					  "				from" +
					  "					mColor t2, " +
					  "					mAdvertLocation t5 " +
					  "				where" +
					  "					t2.NewsID = t5.NewsID " +
					  "			)	t6" +
					  "		where" +
					  "			    t1.AdvertType = '" + Constants.IDS_ADVERTTYPE_BOTTOM + "'  " +
					  "			and t1.NewsID = t6.NewsID(+) " +
					  "			and t1.ColorID = t6.ColorID(+) " +
					  "			and t1.MediaID = t6.MediaID(+) " +
					  "			and t1.AdvertType = t6.AdvertType(+) " +
					  "			and t1.LocateID = t6.LocateID(+) " +
					  "	)	t7 " +
					  "where " +
					  "	    t8.NewsID = t7.NewsID(+) " +
					  "	and t8.MediaID = t7.MediaID(+) " +
					  "	and t8.RegionID = t7.RegionID(+) " +
					  "	and t8.NewsDate = t7.NewsDate(+) " +
					  "	and t8.SectionID = t7.SectionID(+) " +
					  "	and t8.EditionID = t7.EditionID(+) " +
					  "	and t8.PageID = t7.PageID(+)" +
					  "";


			// Reset before the query; a non-blank LocateID in the row is what marks a saved
			// advert.
			m_bPrintFlag			= false;
			m_sqlCmd.CommandText	= strSQL;
			m_sqlCmd.Parameters.Clear();
			AddParam(m_sqlCmd.Parameters, "NID", m_strNewsID);
			AddParam(m_sqlCmd.Parameters, "MID", m_strMediaID);
			AddParam(m_sqlCmd.Parameters, "RID", m_strRegionID);
			AddParam(m_sqlCmd.Parameters, "NDT", m_strNewsDate);
			AddParam(m_sqlCmd.Parameters, "SID", m_strSectionID);
			AddParam(m_sqlCmd.Parameters, "EID", m_strEditionID);
			AddParam(m_sqlCmd.Parameters, "PID", m_strPageID);
			m_sqlDR					= m_sqlCmd.ExecuteReader();
			// Only the first row is used. A blank LocateID still fills these fields but leaves
			// m_bPrintFlag false, so the pattern query below overwrites them when a pattern row
			// exists.
			if(m_sqlDR.Read())
			{
				if(((string)m_sqlDR["LocateID"]).Trim() != "")	m_bPrintFlag = true;
				m_strLocateID		= ((string)m_sqlDR["LocateID"]).Trim();
				m_strColorID		= ((string)m_sqlDR["ColorID"]).Trim();
				m_strFileID			= ((string)m_sqlDR["FileName"]).Trim();
				m_strOwnerName		= ((string)m_sqlDR["OwnerName"]).Trim();
				m_strComment		= ((string)m_sqlDR["Remark"]).Trim();
				m_bPlaneC			= bool.Parse((string)m_sqlDR["PlaneC"]);
				m_bPlaneM			= bool.Parse((string)m_sqlDR["PlaneM"]);
				m_bPlaneY			= bool.Parse((string)m_sqlDR["PlaneY"]);
				m_bPlaneK			= bool.Parse((string)m_sqlDR["PlaneK"]);
				m_nAdvStages		= System.Convert.ToInt32(m_sqlDR["AdvStages"]);
				m_nKijiStages		= System.Convert.ToInt32(m_sqlDR["Stages"]);
				m_nTotalStages		= System.Convert.ToInt32(m_sqlDR["TotalStages"]);

				m_strModify = "";
			}
			m_sqlDR.Close();

			// Fallback for a page with no saved bottom advert: the genre's pattern row supplies
			// location and colour, while file name, owner and remark start empty.
			if(!m_bPrintFlag)
			{
				strSQL =  "select 	" +
						  "	nvl(t1.LocateID,' ') LocateID,	" +
						  "	nvl(t1.ColorID,' ') ColorID,		" +
						  "	decode(nvl(t2.PlaneC,'0'),'1','true','false') PlaneC,	" +
						  "	decode(nvl(t2.PlaneM,'0'),'1','true','false') PlaneM,	" +
						  "	decode(nvl(t2.PlaneY,'0'),'1','true','false') PlaneY,	" +
						  "	decode(nvl(t2.PlaneK,'0'),'1','true','false') PlaneK,	" +
						  "	nvl(t6.Stages,0) Stages,	" +
						  "	nvl(t6.StageCount,0) TotalStages,	" +
						  "	nvl(t5.Stages,0) AdvStages	" +
						  "from											" +
						  "	mAdvertPattern t1," +
						  "	mColor t2," +
						  "	mAdvertLocation t5," +
						  "	( " +
						  "	select" +
						  "		t3.NewsID,	" +
						  "		t3.MediaID,	" +
						  "		t3.RegionID,	" +
						  "		t3.GenreID,	" +
						  "		t3.Stages,	" +
						  "		t4.StageCount " +
						  "	from" +
						  "		tPages t3,	" +
						  "		mMedia t4 " +
						  "	where" +
						  "		    t3.NewsID		= :NID " +
						  "		and t3.MediaID		= :MID " +
						  "		and t3.RegionID		= :RID " +
						  "		and to_char(t3.NewsDate,'yyyy/mm/dd')	= :NDT " +
						  "		and t3.SectionID	= :SID " +
						  "		and t3.EditionID	= :EID " +
						  "		and t3.PageID		= :PID " +
						  "		and t3.NewsID = t4.NewsID " +
						  "		and t3.MediaID = t4.MediaID " +
						  ") t6 " +
						  "where										" +
						  "		t1.NewsID		= :NID2 " +
						  "	and t1.MediaID	= :MID2 " +
						  "	and t1.AdvertType	= '" + Constants.IDS_ADVERTTYPE_BOTTOM + "' " +
						  " and t1.NewsID = t2.NewsID(+)" +
						  " and t1.ColorID = t2.ColorID(+)" +
						  " and t1.NewsID = t5.NewsID(+)" +
						  " and t1.MediaID = t5.MediaID(+)" +
						  " and t1.AdvertType = t5.AdvertType(+)" +
						  " and t1.LocateID = t5.LocateID(+)" +
						  " and t1.NewsID(+) = t6.NewsID " + 
						  " and t1.MediaID(+) = t6.MediaID " +
						  " and t1.GenreID(+) = t6.GenreID " +
						  "";

				m_sqlCmd.CommandText = strSQL;
				m_sqlCmd.Parameters.Clear();
				AddParam(m_sqlCmd.Parameters, "NID", m_strNewsID);
				AddParam(m_sqlCmd.Parameters, "MID", m_strMediaID);
				AddParam(m_sqlCmd.Parameters, "RID", m_strRegionID);
				AddParam(m_sqlCmd.Parameters, "NDT", m_strNewsDate);
				AddParam(m_sqlCmd.Parameters, "SID", m_strSectionID);
				AddParam(m_sqlCmd.Parameters, "EID", m_strEditionID);
				AddParam(m_sqlCmd.Parameters, "PID", m_strPageID);
				// The pattern filter uses its own parameter names NID2 and MID2, bound to the same
				// values as NID and MID.
				AddParam(m_sqlCmd.Parameters, "NID2", m_strNewsID);
				AddParam(m_sqlCmd.Parameters, "MID2", m_strMediaID);
				m_sqlDR					= m_sqlCmd.ExecuteReader();
				if(m_sqlDR.Read())
				{
					m_bPrintFlag		= true;
					m_strLocateID		= ((string)m_sqlDR["LocateID"]).Trim();
					m_strColorID		= ((string)m_sqlDR["ColorID"]).Trim();
					m_strFileID			= "";
					m_strOwnerName		= "";
					m_strComment		= "";
					m_bPlaneC			= bool.Parse((string)m_sqlDR["PlaneC"]);
					m_bPlaneM			= bool.Parse((string)m_sqlDR["PlaneM"]);
					m_bPlaneY			= bool.Parse((string)m_sqlDR["PlaneY"]);
					m_bPlaneK			= bool.Parse((string)m_sqlDR["PlaneK"]);
					m_nAdvStages		= System.Convert.ToInt32(m_sqlDR["AdvStages"]);
					m_nKijiStages		= System.Convert.ToInt32(m_sqlDR["Stages"]);
					m_nTotalStages		= System.Convert.ToInt32(m_sqlDR["TotalStages"]);

					// Marks the loaded values as a new entry rather than a saved one.
					m_strModify = "新規";
				}
				m_sqlDR.Close();
	
			}
		}

		/// <summary>
		/// Lists bottom-type locations for this news and media, ordered by LocateID. The adapter
		/// builds its own connection from the connection string and opens and closes it during
		/// Fill, apart from m_sqlConn.
		/// </summary>
		public DataTable LoadLocation()
		{
			string	strSQL	= "select LocateID,nvl(LocateName,' ')  LocateName,nvl(Stages,0) Stages " + 
							    " from mAdvertLocation " + 
							    " where NewsID =:NID " + 
							    " and MediaID =:MID " + 
							    " and AdvertType = '" + Constants.IDS_ADVERTTYPE_BOTTOM + "' " +
							    " order by LocateID ";
			OracleDataAdapter	sda	= new OracleDataAdapter(strSQL,Constants.IDS_CONNECTION);
			AddParam(sda.SelectCommand.Parameters, "NID", m_strNewsID);
			AddParam(sda.SelectCommand.Parameters, "MID", m_strMediaID);
			DataTable		table	= new DataTable();
			sda.Fill(table);
			return table;

		}

		public DataTable LoadColor()
		{
			// Plane is four characters, one per plane in C, M, Y, K order, with '-' for an unset
			// plane; only C and K set gives C--K.
			string	strSQL	= "select ColorID,ColorName,nvl(FileExtension,' ') FileExtension, " + 
				  "decode(nvl(PlaneC,'0'),'1','C','-') || decode(nvl(PlaneM,'0'),'1','M','-') || decode(nvl(PlaneY,'0'),'1','Y','-') || decode(nvl(PlaneK,'0'),'1','K','-') Plane " +
				  " from mColor " +
				  " where NewsID = :NID ";
			OracleDataAdapter	sda	= new OracleDataAdapter(strSQL,Constants.IDS_CONNECTION);
			AddParam(sda.SelectCommand.Parameters, "NID", m_strNewsID);
			DataTable		table	= new DataTable();
			sda.Fill(table);
			return table;
		}

		/// <summary>
		/// Closes the connection opened in Page_Load; both handlers are wired in
		/// InitializeComponent.
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: この呼び出しは ASP.NET Web フォーム デザイナで必要です。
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
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
