/*
 * Edits the publishing-day pattern of one media and can rebuild its tSchedule rows from that
 * pattern. Without ACT "ENT" or "MAK" the page loads the news name and the stored pattern from
 * mMedia into public fields. With either action it takes the pattern from the form. "MAK" also
 * walks every day in the posted range, inserting, renumbering or deleting tSchedule rows according
 * to IsPressDay. Both actions then save the pattern, clear the lock on mNewsName and close the
 * dialog. One connection and command are opened in Page_Load and closed in Page_Unload, and every
 * helper rewrites the shared command's text and parameters.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace PELMERIO.ASPX.Master.mCalendar
{
	/// <summary>
	/// mCalendar の概要の説明です。
	/// </summary>
	public class mCalendar : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;
		private OracleDataReader			m_sqlDR;
		public String						m_strNewsID;
		public String						m_strNewsName;
		public String						m_strMediaID;
		public String						m_strMediaName;
		public String						m_strPressInterval;
		public String						m_strCalendarType;
		public String						m_strMonthType;
		public String						m_strMonthList;
		public String						m_strWeekType;
		public String						m_strWeekList;
		public String						m_strDayType;
		public String						m_strDayList;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn			= new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd			= new OracleCommand();
			m_sqlCmd.Connection	= m_sqlConn;
			m_sqlConn.Open();
			m_strNewsID			= Request["NID"];
			// An empty or missing NID falls back to the default news ID from Constants.
			if(m_strNewsID == null || m_strNewsID.Trim() == "") m_strNewsID = Constants.IDS_NEWSID;
			m_strMediaID		= Request["MID"];
			String Act			= Request["ACT"];
			// Any ACT value other than "ENT" or "MAK" is treated as a plain display request.
			if((Act == null)||((Act != "ENT")&&(Act != "MAK")))
			{
				m_sqlCmd.CommandText = "select nvl(NewsName,' '),DeviceID from mNewsName where NewsID=:NewsID";
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				// ExecuteScalar returns only the first column, so DeviceID is fetched but not
				// used; an unknown NewsID leaves the name null.
				m_strNewsName		=(String)m_sqlCmd.ExecuteScalar();
				m_sqlCmd.CommandText=
					"select nvl(MediaName,' ') MediaName"
					+",nvl(PressInterval,'01') PressInterval"
					+",nvl(CalendarType,'01') CalendarType"
					+",nvl(MonthType,'01') MonthType"
					+",nvl(MonthList,' ') MonthList"
					+",nvl(WeekType,'01') WeekType"
					+",nvl(WeekList,' ') WeekList"
					+",nvl(DayType,'01') DayType"
					+",nvl(DayList,' ') DayList "
					+" from mMedia "
					+" where NewsID=:NewsID"
					+" and MediaID=:MediaID";
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
				m_sqlDR				=m_sqlCmd.ExecuteReader();
				// When no mMedia row exists, the type fields default to "01" and the lists to
				// empty, mirroring the nvl defaults in the query.
				if(m_sqlDR.Read())
				{
					m_strMediaName		=((String)m_sqlDR["MediaName"]).Trim( );
					m_strPressInterval	=((String)m_sqlDR["PressInterval"]).Trim( );
					m_strCalendarType	=((String)m_sqlDR["CalendarType"]).Trim( );
					m_strMonthType		=((String)m_sqlDR["MonthType"]).Trim( );
					m_strMonthList		=((String)m_sqlDR["MonthList"]).Trim( );
					m_strWeekType		=((String)m_sqlDR["WeekType"]).Trim( );
					m_strWeekList		=((String)m_sqlDR["WeekList"]).Trim( );
					m_strDayType		=((String)m_sqlDR["DayType"]).Trim( );
					m_strDayList		=((String)m_sqlDR["DayList"]).Trim( );
				}
				else
				{
					m_strMediaName		="";
					m_strPressInterval	="01"; 
					m_strCalendarType	="01";
					m_strMonthType		="01";
					m_strMonthList		="";
					m_strWeekType		="01";
					m_strWeekList		="";
					m_strDayType		="01";
					m_strDayList		="";
				}
				m_sqlDR.Close();
			}
			else
			{
/*--- 入力値取得 ---*/
				m_strPressInterval		= Request["optPressInterval"];
				m_strCalendarType		= Request["optPattern"];
				m_strMonthType			= Request["optMonth"];
				m_strMonthList			= Request["chkMonth"];
				m_strWeekType			= Request["optWeek"];
				m_strWeekList			= Request["chkWeek"];
				m_strDayType			= Request["optDay"];
				m_strDayList			= Request["chkDay"];

/*--- カレンダー作成 ---*/
				if(Act == "MAK")
				{
					DateTime		dtStart, dtEnd;
					int				nSeq;
					String			strSelSQL;
					dtStart = Convert.ToDateTime(Request["BeginDatePicker"]);
					// Both dates move back one day because schedule rows are stored one day before
					// the day IsPressDay judges. Every call below passes xCur.AddDays(1), which is
					// the date the user picked.
					dtStart = dtStart.AddDays(-1);
					dtEnd = Convert.ToDateTime(Request["EndDatePicker"]);
					dtEnd = dtEnd.AddDays(-1);
					// nSeq is the next series number. It rises by one for every day kept or added,
					// so the press days in the range are numbered consecutively from the posted
					// value.
					nSeq = Convert.ToInt32(Request["txtSeries"]);

					/*--- 全紙面スケジュール情報Select ---*/
					strSelSQL=
						"select NewsDate"
						+" from tSchedule "
						+" where NewsID=:NewsID"
						+" and MediaID=:MediaID"
						+" and to_char(NewsDate,'yyyy/mm/dd') >='"+dtStart.ToString("yyyy/MM/dd")
						+"' and to_char(NewsDate,'yyyy/mm/dd') <='"+dtEnd.ToString("yyyy/MM/dd")
						+"' and SectionID='"+Constants.IDS_SECTIONID+"'"
						+" and EditionID='"+Constants.IDS_EDITIONID+"'" 
						+" order by NewsDate ";
					OracleDataAdapter 	adp = new OracleDataAdapter (strSelSQL,Constants.IDS_CONNECTION);
					adp.SelectCommand.Parameters.Add(Param("NewsID", m_strNewsID));
					adp.SelectCommand.Parameters.Add(Param("MediaID", m_strMediaID));
					DataTable 			dt	= new DataTable ();
					adp.Fill(dt);

					DateTime			xOL;
					DateTime			xCur		= dtStart;
					// Stored rows arrive sorted by NewsDate, so this works as a merge. Days before
					// each stored date are inserted if they are press days, the stored date itself
					// is renumbered or deleted, and days after the last stored date are handled
					// below. Example: days d0..d2, a stored row on d1, every day a press day and
					// nSeq 5. Then d0 is inserted as 5, d1 is updated to 6 and d2 is inserted as
					// 7.
					foreach (DataRow dtRow in dt.Rows) 
					{
						xOL		= (DateTime)(dtRow["NewsDate"]);
						for (;xCur<xOL;xCur=xCur.AddDays(1))
						{
							if (IsPressDay(xCur.AddDays(1)))
							{
								InsertCalendar(xCur, nSeq);
								nSeq=nSeq+1;
							}
						}
						// Only a stored row whose date equals the walked day is touched; if that
						// day is no longer a press day, its row is removed.
						if (xCur==xOL)
						{
							if (IsPressDay(xCur.AddDays(1))) 
							{
								UpdateCalendar(xCur, nSeq);
								nSeq=nSeq+1;
							}
							else
							{
								DeleteCalendar(xCur);
							}
							xCur	= xCur.AddDays(1);
						}
					}
					// Days after the last stored row, up to and including the end date, can only
					// be inserted.
					for (;xCur<=dtEnd;xCur=xCur.AddDays(1))
					{
						if (IsPressDay(xCur.AddDays(1)))
						{
							InsertCalendar(xCur, nSeq);
							nSeq=nSeq+1;
						}
					}
				}


				/*--- メディア情報Update ---*/
				m_sqlCmd.CommandText=
					"update mMedia"
					+" set PressInterval=:PressInterval"
					+", CalendarType=:CalendarType"
					+", MonthType=:MonthType"
					+", MonthList=:MonthList"
					+", WeekType=:WeekType"
					+", WeekList=:WeekList"
					+", DayType=:DayType"
					+", DayList=:DayList"
					+" where NewsID=:NewsID"
					+" and MediaID=:MediaID ";
				m_sqlCmd.Parameters.Clear();
				// Param turns form fields that were not posted into DBNull, so a list with nothing
				// checked is stored as null.
				m_sqlCmd.Parameters.Add(Param("PressInterval", m_strPressInterval));
				m_sqlCmd.Parameters.Add(Param("CalendarType", m_strCalendarType));
				m_sqlCmd.Parameters.Add(Param("MonthType", m_strMonthType));
				m_sqlCmd.Parameters.Add(Param("MonthList", m_strMonthList));
				m_sqlCmd.Parameters.Add(Param("WeekType", m_strWeekType));
				m_sqlCmd.Parameters.Add(Param("WeekList", m_strWeekList));
				m_sqlCmd.Parameters.Add(Param("DayType", m_strDayType));
				m_sqlCmd.Parameters.Add(Param("DayList", m_strDayList));
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
				m_sqlCmd.ExecuteNonQuery();

				/*--- ロック解除 ---*/
				String strSQL;
				// Empties LockUser, LockTime and LockAddr on the news record once the pattern is
				// saved.
				strSQL		= "update mNewsName"
					+" set LockUser='',LockTime='',LockAddr=''"
					+" where NewsID=:NewsID ";
				m_sqlCmd.CommandText=strSQL;
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				m_sqlCmd.ExecuteNonQuery();

				// The opener's goBack is called before closing, and Response.End stops this page
				// from rendering anything further.
				Response.Write(" <script language='jscript'>window.opener.goBack();window.close();</script>");
				Response.End();

			}
		}

		/// <summary>
		/// Inserts one schedule row. The date goes in as a 'yyyy/MM/dd' text literal and the series
		/// number as quoted text, with section and edition taken from Constants.
		/// </summary>
		private void InsertCalendar(DateTime p_dtCur, int p_nSeries)
		{
			String sqlcmd;
			sqlcmd =
				"insert into tSchedule "
				+" ( NewsID,MediaID,NewsDate"
				+ ",SectionID,EditionID,SeriesID) "
				+" values ( :NewsID"
				+ ", :MediaID"
				+ ", '" + p_dtCur.ToString("yyyy/MM/dd") 
				+ "', '" + Constants.IDS_SECTIONID 
				+ "', '" + Constants.IDS_EDITIONID 
				+ "', '" + p_nSeries 
				+ "' ) ";
			m_sqlCmd.CommandText = sqlcmd;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			m_sqlCmd.ExecuteNonQuery();
		}


		/// <summary>
		/// Changes only the series number; the row is found by news, media, date text, section and
		/// edition.
		/// </summary>
		private void UpdateCalendar(DateTime p_dtCur, int p_nSeries)
		{
			String sqlcmd;
			sqlcmd = 
				"update tSchedule "
				+" set SeriesID='" + p_nSeries
				+"' where NewsID=:NewsID"
				+" and MediaID=:MediaID"
				+" and NewsDate='" + p_dtCur.ToString("yyyy/MM/dd") 
				+"' and SectionID = '"+Constants.IDS_SECTIONID
				+"' and EditionID = '"+Constants.IDS_EDITIONID+"' ";
			m_sqlCmd.CommandText = sqlcmd;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			m_sqlCmd.ExecuteNonQuery();
		}
		
		/// <summary>
		/// Removes the single row for that date under the same key used by UpdateCalendar.
		/// </summary>
		private void DeleteCalendar(DateTime p_dtCur)
		{
			String sqlcmd;
			sqlcmd = 
				"delete from tSchedule "
				+" where NewsID=:NewsID"
				+" and MediaID=:MediaID"
				+" and NewsDate='" + p_dtCur.ToString("yyyy/MM/dd") 
				+"' and SectionID = '"+Constants.IDS_SECTIONID
				+"' and EditionID = '"+Constants.IDS_EDITIONID+"' ";
			m_sqlCmd.CommandText = sqlcmd;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			m_sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// With CalendarType "01" a day is a press day only if it passes every active filter; any
		/// other type inverts the answer. A filter is active when its type is "00". The month as
		/// two digits, the week of the month and the weekday number (Sunday 0 to Saturday 6) must
		/// each appear as text in the matching list, and a null list matches nothing.
		/// </summary>
		private bool IsPressDay(DateTime p_dtToday)
		{
			bool	bRetVal;
			if (m_strCalendarType == "01") bRetVal=true;
			else bRetVal=false;
			if (m_strMonthType == "00")
			{
				String xMonth = p_dtToday.ToString("MM");
				// A failed filter returns at once, so the later filters are not checked.
				if (m_strMonthList == null || m_strMonthList.IndexOf(xMonth) < 0) return(!bRetVal);
			}
			if (m_strWeekType == "00")
			{	
				// The week of the month counts from day 1: days 1-7 give 1, days 8-14 give 2, and
				// days 29-31 give 5.
				int xWeek = ((p_dtToday.Day-1) / 7) + 1;
				if (m_strWeekList == null || m_strWeekList.IndexOf(xWeek.ToString()) < 0) return(!bRetVal);
			}
			if (m_strDayType == "00")
			{
				int xDay = (int) p_dtToday.DayOfWeek;
				if (m_strDayList == null || m_strDayList.IndexOf(xDay.ToString()) < 0) return(!bRetVal);
			}
			return(bRetVal);
		}

		private static OracleParameter Param(string p_strName, string p_strValue)
		{
			// Every parameter is bound as Char, and null becomes DBNull.
			OracleParameter prm = new OracleParameter(p_strName, OracleType.Char);
			if(p_strValue == null) prm.Value = DBNull.Value;
			else prm.Value = p_strValue;
			return prm;
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closes the connection that the shared command used for every query in this request.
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
