/*
 * Lists the fixed schedule sections of one news and media within a date range and can delete one
 * section. Page_Load opens the shared connection, reads the keys and range, and defaults the range
 * to today through seven days later. When Action is "delete", it removes the section from
 * tSchedule, tPages and tAdvert. It then loads the media's press interval, name and region count.
 * LoadData runs the listing query into m_dtDuplicate through its own adapter. DeleteSection and
 * LoadInitialData share m_sqlCmd and replace its text and parameters in turn.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO
{
	/// <summary>
	/// DuplicateListR の概要の説明です｡
	/// </summary>
	public class DuplicateListR : System.Web.UI.Page
	{
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strRegionID;
		public string m_strDateBegin;
		public string m_strDateEnd;
		public DateTime m_dtBegin;
		public DateTime m_dtEnd;

		public string m_strPressInterval;
		public string m_strMediaName;
		/// <summary>
		/// Stays 0 if the count query returns no row.
		/// </summary>
		public int m_intRegionCNT=0;

		public DataTable m_dtDuplicate;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(
				Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;

			m_sqlConn.Open();
			m_strNewsID = Request["NewsID"];
			m_strMediaID = Request["MediaID"];
			m_strRegionID = Request["RegionID"];
			m_strDateBegin = Request["DateBegin"];
			m_strDateEnd = Request["DateEnd"];

			// Defaults use the yyyy/MM/dd form, year first and zero-padded, so the to_char string
			// comparisons in the SQL follow date order.
			if(m_strDateBegin == null || m_strDateBegin == "")
			{
				m_strDateBegin = DateTime.Today.ToString("yyyy/MM/dd");
			}
			if(m_strDateEnd == null || m_strDateEnd == "")
			{
				m_strDateEnd = DateTime.Today.AddDays(7).ToString("yyyy/MM/dd");
			}

			// Convert.ToDateTime throws on unparsable input. The queries below compare the string
			// forms, not these parsed values.
			m_dtBegin = Convert.ToDateTime(m_strDateBegin);
			m_dtEnd = Convert.ToDateTime(m_strDateEnd);

			// Prefixing "" turns a missing Action into an empty string, so the comparison cannot
			// meet null.
			string strAction = ""+Request["Action"];
			if(strAction == "delete")
			{
				// This reads the same RegionID request key as m_strRegionID.
				string strRegionIDDel = Request["RegionID"];
				string strNewsDate = Request["NewsDate"];
				string strSectionID = Request["SectionID"];
				string strEditionID = Request["EditionID"];

				// The delete runs before LoadInitialData, so the same request both removes the
				// section and reloads the page data.
				DeleteSection(m_strNewsID,m_strMediaID,strRegionIDDel,
					strNewsDate,strSectionID,strEditionID);
				
			}

			LoadInitialData();
		}

		//データロード
		public void LoadData()
		{
			// t1 takes fixed ('1') schedule rows in the date range, and t4 counts every page of
			// each section as PageMax. Each page t2 is checked against a page t5. For an odd page
			// with style 03, 04 or 05, t5 is the preceding page; otherwise t5 is the same page.
			// For example, page 3 with style 04 is checked against page 2. PageCount counts pages
			// whose t5 has a BuildBasis that is neither null nor '0'. to_number requires numeric
			// PageIDs.
			string strSQL =
				"select t1.NewsDate as NewsDate, t1.REGIONID as RegionID, "+
				" t3.REGIONNAME as RegionName, t1.SectionID as SectionID, t1.SeriesID as SeriesID, "+
				" t1.EditionID as EditionID, count(t2.PageID) as PageCount, t4.PageMax as PageMax "+
				"FROM tSchedule t1, tPages t2, MREGION t3, "+
				"   (select NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,count(PageID) as PageMax "+
				"    FROM tpages "+
				"    group by NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID) t4 "+
				"    , tPages t5 "+
				" where t1.NewsID = t2.NewsID "+
				" and t1.MediaID = t2.MediaID "+
				" and t1.RegionID= t2.RegionID "+
				" and t1.NewsDate = t2.NewsDate "+
				" and t1.SectionID = t2.SectionID "+
				" and t1.EditionID = t2.EditionID "+
				" and t1.NewsID = t3.NewsID "+
				" and t1.MediaID = t3.MediaID "+
				" and t1.RegionID= t3.RegionID "+
				" and t1.NewsID = t4.NewsID "+
				" and t1.MediaID = t4.MediaID "+
				" and t1.RegionID= t4.RegionID "+
				" and t1.NewsDate = t4.NewsDate "+
				" and t1.SectionID = t4.SectionID "+
				" and t1.EditionID = t4.EditionID "+
				" and t1.NewsID=:NewsID "+
				" and t1.MediaID=:MediaID "+
				" and t1.FixedID = '1' "+
				"  and to_char(t1.NewsDate,'yyyy/mm/dd') >= :DateBegin "+
				" and to_char(t1.NewsDate,'yyyy/mm/dd') <= :DateEnd "+
				" and t2.NewsID=t5.NewsID "+
				" and t2.MediaID=t5.MediaID "+
				" and t2.NewsDate=t5.NewsDate "+
				" and t2.RegionID=t5.RegionID "+
				" and t2.SectionID=t5.SectionID "+
				" and t2.EditionID=t5.EditionID "+
				" and ( "+
				" \t\t( "+
				" \t\t\tmod(to_number(t2.PageID),2) = 1 "+
				" \t\t\tand t2.StyleID in ('03','04','05') "+
				" \t\t \tand to_number(t2.PageID)-1 = to_number(t5.PageID) "+
				" \t\t) "+
				" \t\tor ( "+
				" \t\t\tnot ( "+
				" \t\t\t\tmod(to_number(t2.PageID),2) = 1 "+
				" \t\t\t\tand t2.StyleID in ('03','04','05') "+
				" \t\t\t) "+
				" \t\t\tand t2.PageID=t5.PageID  "+
				" \t\t) "+
				" ) "+
				" and t5.BuildBasis is not null  "+
				" and t5.BuildBasis <> '0' "+
				" group by t1.NewsDate,t1.REGIONID,t3.REGIONNAME,t1.SectionID, "+
				"         t1.SeriesID,t1.EditionID,t4.PageMax "+
				" order by t1.NewsDate,t1.SectionID,t1.EditionID " ;

			// All four parameters are bound by name, and null values are sent as DBNull.
			OracleDataAdapter sqlDA = new OracleDataAdapter(strSQL, Constants.IDS_CONNECTION);
			sqlDA.SelectCommand.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			sqlDA.SelectCommand.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			sqlDA.SelectCommand.Parameters.Add(new OracleParameter("DateBegin", (object)m_strDateBegin ?? DBNull.Value));
			sqlDA.SelectCommand.Parameters.Add(new OracleParameter("DateEnd", (object)m_strDateEnd ?? DBNull.Value));
			DataTable dt = new DataTable();
			sqlDA.Fill(dt);
			m_dtDuplicate = dt;
		}

		/// <summary>
		/// Reads the press interval, replacing a null with Constants.IDS_PRESSINTERVAL_SPECIAL, and
		/// the media name. Both fields stay null if no mMedia row matches.
		/// </summary>
		private void LoadInitialData()
		{
			string strSQL =
				"select nvl(PressInterval,'"+Constants.IDS_PRESSINTERVAL_SPECIAL+"') PressInterval, "+
				" nvl(MediaName,' ') MediaName "+
				" from mMedia "+
				" where NewsID=:NewsID "+
				"  and MediaID=:MediaID ";

			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)m_strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)m_strMediaID ?? DBNull.Value));
			m_sqlDR = m_sqlCmd.ExecuteReader();

			bool blnResult;
            
			blnResult = m_sqlDR.Read();
			if(blnResult)
			{
				m_strPressInterval = (string)m_sqlDR["PressInterval"];
                m_strMediaName = (string)m_sqlDR["MediaName"];
			}
			m_sqlDR.Close();
            
			// Parameters are not cleared before this query, so the NewsID and MediaID values bound
			// for the previous query apply here too.
			strSQL =
                "select count(*) as count "+
				"from MREGION "+
				"where NEWSID=:NewsID  and MEDIAID = :MediaID ";
            
			m_sqlCmd.CommandText = strSQL;
			m_sqlDR = m_sqlCmd.ExecuteReader();
			blnResult = m_sqlDR.Read();

			// count(*) without grouping always returns exactly one row, so this branch is taken
			// whenever the query succeeds.
			if(blnResult)
				m_intRegionCNT = Convert.ToInt32(m_sqlDR["count"]);
            
			m_sqlDR.Close();
		}

		private void DeleteSection(string strNewsID,string strMediaID,string strRegionID,
			string strNewsDate,string strSectionID,string strEditionID)
		{
			// The parameters are bound once and serve all three delete statements below.
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsID", (object)strNewsID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("MediaID", (object)strMediaID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("RegionID", (object)strRegionID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("NewsDate", (object)strNewsDate ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("SectionID", (object)strSectionID ?? DBNull.Value));
			m_sqlCmd.Parameters.Add(new OracleParameter("EditionID", (object)strEditionID ?? DBNull.Value));

			// NewsDate is matched as a yyyy/mm/dd string, so the request value must use that
			// zero-padded form to match.
			string strSQL =
				"delete tSchedule "+
				" where NewsID = :NewsID "+
				" and MediaID = :MediaID "+
				" and RegionID = :RegionID "+
				" and to_char(NewsDate,'yyyy/mm/dd') = :NewsDate "+
				" and SectionID = :SectionID "+
				" and EditionID = :EditionID "+
				"  ";
			m_sqlCmd.CommandText = strSQL;
			// The three deletes run as separate statements with no transaction. If a later one
			// throws, rows removed by an earlier one stay deleted.
			m_sqlCmd.ExecuteNonQuery();

			strSQL =
				"delete from tPages "+
				" where NewsID = :NewsID "+
				" and MediaID = :MediaID "+
				" and RegionID = :RegionID "+
				" and to_char(NewsDate,'yyyy/mm/dd') = :NewsDate "+
				" and SectionID = :SectionID "+
				" and EditionID = :EditionID "+
				"  ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.ExecuteNonQuery();

			strSQL =
				"delete from tAdvert "+
				" where NewsID = :NewsID "+
				" and MediaID = :MediaID "+
				" and RegionID = :RegionID "+
				" and to_char(NewsDate,'yyyy/mm/dd') = :NewsDate "+
				" and SectionID = :SectionID "+
				" and EditionID = :EditionID "+
				"  ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.ExecuteNonQuery();
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection opened in Page_Load.
			m_sqlConn.Close();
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
            this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
