/*
 * Shows and applies the schedule of one media over a date range. Without ACT "ENT" it loads the
 * names, works out the range and the Onday and Offday flags, and leaves m_sqlDR open over the
 * tSchedule rows in that range. With "ENT" it merges the posted checked dates with the stored rows
 * day by day, inserting, renumbering or deleting rows. It then renumbers every later row, clears
 * the news lock, reloads the opener and closes. GetSeriesID gives each row the previous row's
 * series number plus one, so rows must be written in ascending date order. The connection opened
 * in Page_Load stays open until Page_Unload.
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
	/// mCalendarList の概要の説明です。
	/// </summary>
	public class mCalendarList : System.Web.UI.Page
	{
		private OracleConnection			m_sqlConn;
		private OracleCommand				m_sqlCmd;
		public OracleDataReader				m_sqlDR;
		public String						m_strNewsID;
		public String						m_strNewsName;
		public String						m_strMediaID;
		public String						m_strMediaName;
		public String						m_strDateBegin;
		public String						m_strDateEnd;
		public DateTime						m_dtBegin;
		public DateTime						m_dtEnd;
		public bool							m_bOnday;
		public bool							m_bOffday;
		public int							m_nDateSpan;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn			= new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd			= new OracleCommand();
			m_sqlCmd.Connection	= m_sqlConn;
			m_sqlConn.Open();
			m_strNewsID			= Request["NID"];
			m_strMediaID		= Request["MID"];
			String	Act			= Request["ACT"];


			// Act is trimmed here, so a padded "ENT" still selects the apply branch.
			if((Act == null)||(Act.Trim() != "ENT"))
			{
				m_sqlCmd.CommandText="select nvl(NewsName,' '),DeviceID from mNewsName where NewsID=:NewsID";
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				// ExecuteScalar keeps only the first column; DeviceID is not used.
				m_strNewsName		=(String)m_sqlCmd.ExecuteScalar();

				m_sqlCmd.CommandText = "select nvl(MediaName,' ') from mMedia"
					+" where NewsID=:NewsID"
					+"  and MediaID=:MediaID"
					+" ";
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
				m_strMediaName 		= (String)m_sqlCmd.ExecuteScalar();

				m_strDateBegin		= Request["BeginDatePicker"];
				m_strDateEnd		= Request["EndDatePicker"];
				if(m_strDateBegin == null || m_strDateBegin.Trim() == "")
				{
					m_dtBegin		= DateTime.Today;
					m_strDateBegin	= m_dtBegin.ToString("yyyy/MM/dd");
				}
				else
				{
					m_dtBegin=Convert.ToDateTime(m_strDateBegin);
				}
				if(m_strDateEnd == null || m_strDateEnd.Trim() == "")
				{
					// Without an end date the range spans one month: begin plus one month, minus
					// one day. A begin on the 1st of a 30-day month ends on the 30th, giving
					// m_nDateSpan 29.
					m_dtEnd			= m_dtBegin.AddMonths(1);
					m_dtEnd			= m_dtEnd.AddDays(-1);
					m_strDateEnd	= m_dtEnd.ToString("yyyy/MM/dd");
				}
				else
				{
					m_dtEnd			= Convert.ToDateTime(m_strDateEnd);
				}
				m_nDateSpan			= (m_dtEnd - m_dtBegin).Days;

				String	Onday		= Request["Onday"];
				String	Offday		= Request["Offday"];
				// A missing flag counts as true; a present one must be text that Convert.ToBoolean
				// accepts, such as "true" or "false".
				if(Onday	== null || Onday.Trim() == "")	m_bOnday	= true;
				else										m_bOnday	= Convert.ToBoolean(Onday);
				if(Offday	== null || Offday.Trim() == "")	m_bOffday	= true;
				else										m_bOffday	= Convert.ToBoolean(Offday);

				String	sqlcmd  =
						"select NewsDate,rtrim(nvl(SeriesID,'')) SeriesID"
						+" from tSchedule "
						+" where NewsID=:NewsID"
						+" and MediaID=:MediaID"
						+" and NewsDate between '"+m_dtBegin.AddDays(-1).ToString("yyyy/MM/dd")
						+"' and '"			+m_dtEnd.AddDays(-1).ToString("yyyy/MM/dd")
						+"' and SectionID='"+Constants.IDS_SECTIONID
						+"' and EditionID='"+Constants.IDS_EDITIONID
						+"' order by 1,2 ";
				m_sqlCmd.CommandText=sqlcmd;
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
				m_sqlDR					=m_sqlCmd.ExecuteReader();
			}
				/*---    パターン適用 ---*/
			else
			{
				int nInsCnt=0;		// 発行日のInsert件数累計
				m_bOnday				=Convert.ToBoolean(Request["Onday"]);
				m_dtBegin				= Convert.ToDateTime(Request["BeginDatePicker"]);
				// Moved back one day like the display query, so xCur walks stored dates. The
				// posted chkPress values are compared against those stored dates directly.
				m_dtBegin				= m_dtBegin.AddDays(-1);
				m_dtEnd					= Convert.ToDateTime(Request["EndDatePicker"]);
				m_dtEnd					= m_dtEnd.AddDays(-1);
				String	strChk			= Request["chkPress"];
				// Without chkPress, ChkMax stays 0, so the placeholder element is never read.
				String[]	ChkArray	= new String[]{""};
				int		ChkMax			=0;
				if(strChk!=null)
				{
					ChkArray			=strChk.Split(',');
					ChkMax				=ChkArray.Length;
				}
				String xSQL;
				xSQL = 	"select NewsDate, nvl(SeriesID,' ') SeriesID"
					+ " from tSchedule"
					+" where NewsID=:NewsID"
					+" and MediaID=:MediaID"
					+" and NewsDate between '" + m_dtBegin.ToString("yyyy/MM/dd")
					+"' and '" + m_dtEnd.ToString("yyyy/MM/dd")
					+"' and SectionID='"+Constants.IDS_SECTIONID
					+"' and EditionID='"+Constants.IDS_EDITIONID
					+"' order by NewsDate  ";
				OracleDataAdapter 	adp = new OracleDataAdapter (xSQL,Constants.IDS_CONNECTION);
				adp.SelectCommand.Parameters.Add(Param("NewsID", m_strNewsID));
				adp.SelectCommand.Parameters.Add(Param("MediaID", m_strMediaID));
				DataTable 			dt	= new DataTable ();
				adp.Fill(dt);

				int					xALL, xALL_cur;
				int					xARR, xARR_cur;
				DateTime			xALO, xARO;
				

				xALL		= dt.Rows.Count;
				xALL_cur	= 0;
				xARR		= ChkMax;
				xARR_cur	= 0;
				// Both cursors start a day before the range, so neither can equal a walked day
				// until a real value is loaded.
				xALO		= m_dtBegin.AddDays(-1);
				xARO		= m_dtBegin.AddDays(-1);

				// Both lists are walked in step with the day, and a pointer only advances on a
				// match. chkPress dates must therefore be ascending and inside the range, or the
				// dates after a stalled one are never matched. When a list runs out, its last
				// value stays below xCur and matches nothing. Example with Onday true, days
				// d0..d3, stored d0 and d2, checked d0 and d1: d0 is updated, d1 inserted, d2
				// deleted and d3 left alone.
				for(DateTime xCur=m_dtBegin; xCur <= m_dtEnd;xCur=xCur.AddDays(1))
				{
					if (xALL_cur < xALL) xALO 	= (DateTime)(dt.Rows[xALL_cur]["NewsDate"]);
					if (xARR_cur < xARR) xARO	= Convert.ToDateTime(ChkArray[xARR_cur]);

					if (xCur == xALO && xCur == xARO) 
					{
						/* Case: 追加無, 削除無, 更新有 */
						UpdateCalendar(xCur);
						xALL_cur= xALL_cur + 1;
						xARR_cur= xARR_cur + 1;
					}
					else if ((xCur == xALO) && (xCur != xARO))
					{
						// With Onday set, a stored day whose box is unchecked is deleted.
						if (m_bOnday==true)
						{
							DeleteCalendar(xCur);
							xALL_cur=xALL_cur + 1;
							nInsCnt=nInsCnt - 1;
						}
						else
						{
							// 発行日を表示していないので、チェックの位置は進めない
							UpdateCalendar(xCur);
							xALL_cur= xALL_cur + 1;
						}
					}
					else if ((xCur != xALO) && (xCur == xARO))
					{
						/* Case: 追加有, 削除無, 更新無 */
						InsertCalendar(xCur);
						xARR_cur=xARR_cur + 1;
						nInsCnt=nInsCnt + 1;
					}
				}

/*---(修文正)(制作日>発行日)のスケジュール情報を更新 ---*/
				xSQL=
					"select NewsDate"
					+" from tSchedule"
					+" where NewsID=:NewsID"
					+"  and MediaID=:MediaID"
					+"  and NewsDate >'"+m_dtEnd.ToString("yyyy/MM/dd")
					+"'	 and SectionID='"+Constants.IDS_SECTIONID+"' and EditionID='"+Constants.IDS_EDITIONID+"'"
					+" order by NewsDate ";
				// Rows after the range are renumbered in date order, so their series numbers
				// continue from the rows just changed.
				adp = new OracleDataAdapter (xSQL,Constants.IDS_CONNECTION);
				adp.SelectCommand.Parameters.Add(Param("NewsID", m_strNewsID));
				adp.SelectCommand.Parameters.Add(Param("MediaID", m_strMediaID));
				dt	= new DataTable ();
				adp.Fill(dt);

				xALL		= dt.Rows.Count;
				xALL_cur	= 0;
				for(;xALL_cur < xALL;xALL_cur++)
				{
					xALO	= (DateTime)(dt.Rows[xALL_cur]["NewsDate"]);
					// Each update reads the previous row's series, which was itself just
					// rewritten, so the chain runs forward one row at a time.
					UpdateCalendar(xALO);
				}
				/*---Unlock ---*/
				xSQL		= 	"update mNewsName"
					+" set LockUser='',LockTime='',LockAddr=''"
					+" where NewsID=:NewsID ";
				m_sqlCmd.CommandText=xSQL;
				m_sqlCmd.Parameters.Clear();
				m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
				m_sqlCmd.ExecuteNonQuery();

				// The opener reloads to show the new schedule, and Response.End stops rendering
				// this page.
				Response.Write(" <script language='jscript'>window.opener.location.reload();window.close();</script>");
				Response.End();
				

			}
		}

		private void InsertCalendar(DateTime p_dtCur)
		{
			// GetSeriesID runs on the same command before the insert text is set, so the series
			// reflects earlier inserts and updates made in this request.
			String xSQLser = GetSeriesID(p_dtCur);
			String xSQL;
			
			xSQL =	"insert into tSchedule "
				+" ( NewsID, MediaID, NewsDate, "
				+" SectionID, EditionID, SeriesID )"
				+" values ( "
				+":NewsID,"
				+":MediaID,"
				+"'" + p_dtCur.ToString("yyyy/MM/dd") + "',"
				+"'" + Constants.IDS_SECTIONID	+ "',"
				+"'" + Constants.IDS_EDITIONID	+ "',"
				+"'" + xSQLser + "' ) ";
			m_sqlCmd.CommandText	= xSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			try
			{
				m_sqlCmd.ExecuteNonQuery();
			}
			catch
			{
				// On a failed insert, an error page showing the SQL is written, the opener is sent
				// back and the request ends. Later days in the loop are not processed, and changes
				// already made remain.
				Response.Write("<html><title>カレンダー情報追加...</title>"
					+"<table height='100%' align='center'>"
					+"<tr>"
					+"<td ><IMG SRC='../../icon/ic_shinnyukinshi.gif' height='32'></td>"
					+"<td><font size='+1' color='red'><b>&nbsp;カレンダー情報の追加中にクエリの実行が失敗しました。</b></font></td>"
					+"</tr>"
					+"<tr><td colspan=2><hr width='100%'></td></tr>"
					+"<tr><td colspan=2>"+xSQL+"</td></tr>"
					+"<tr><td colspan=2><hr width='100%'></td></tr>"
					+"<tr><td align='center' colspan=2><input type='button' value='閉じる' onclick='window.close()' style='font-size:100%;'></td></tr>"
					+"</table>"
					+"<script language='jscript'>resizeTo(540,280);window.opener.goBack();</script></html>\t");
				Response.End();
			}

		}

		private void UpdateCalendar(DateTime p_dtCur)
		{
			String xSQLser = GetSeriesID(p_dtCur);
			String xSQL ;
			xSQL  = "update tSchedule set SeriesID = '" +  xSQLser
			+ "' where NewsID =:NewsID"
			+ " and MediaID =:MediaID"
			+ " and NewsDate ='" + p_dtCur.ToString("yyyy/MM/dd") 
			+ "' and SectionID = '"+Constants.IDS_SECTIONID
			+ "' and EditionID= '"+Constants.IDS_EDITIONID+"' ";
			m_sqlCmd.CommandText = xSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			m_sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Deleting does not renumber anything. The next insert or update in date order closes the
		/// gap, because its series comes from the nearest earlier stored row.
		/// </summary>
		private void DeleteCalendar(DateTime p_dtCur)
		{
			String xSQL ;
			xSQL		= "delete from tSchedule"
				+ " where NewsID=:NewsID"
				+ " and MediaID=:MediaID"
				+ " and NewsDate='" + p_dtCur.ToString("yyyy/MM/dd")
				+ "' and SectionID='"+Constants.IDS_SECTIONID
				+ "' and EditionID='"+Constants.IDS_EDITIONID+"' ";
			m_sqlCmd.CommandText = xSQL;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			m_sqlCmd.ExecuteNonQuery();
		}

		private String GetSeriesID(DateTime p_dtCur)
		{
			String xSeriesID="";
			// Because the rows are ordered newest first, ExecuteScalar takes the nearest row
			// strictly before the date.
			m_sqlCmd.CommandText	=" select SeriesID"
				+" from tSchedule"
				+" where NewsID=:NewsID"
				+" and MediaID=:MediaID"
				+" and NewsDate < '" + p_dtCur.ToString("yyyy/MM/dd")
				+"' and SectionID='"+Constants.IDS_SECTIONID
				+"' and EditionID='"+Constants.IDS_EDITIONID
				+"' order by NewsDate desc  ";
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.Parameters.Add(Param("NewsID", m_strNewsID));
			m_sqlCmd.Parameters.Add(Param("MediaID", m_strMediaID));
			xSeriesID		=(String)m_sqlCmd.ExecuteScalar();
			// With no earlier row the result is null, which Convert.ToInt32 turns into 0, so the
			// series starts at "1". A previous series of "7" gives "8".
			xSeriesID		=Convert.ToString(Convert.ToInt32(xSeriesID)+1);
			return(xSeriesID);
		}

		private static OracleParameter Param(string p_strName, string p_strValue)
		{
			// Binds the value as Char and turns null into DBNull.
			OracleParameter prm = new OracleParameter(p_strName, OracleType.Char);
			if(p_strValue == null) prm.Value = DBNull.Value;
			else prm.Value = p_strValue;
			return prm;
		}


		private void Page_Unload(object sender, System.EventArgs e)
		{
			// Closing the connection also ends m_sqlDR, so the reader must be consumed before
			// unload.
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
