/*
 * Saves one schedule entry's page layout, press name and lock state, and when the schedule is
 * marked fixed, exports its pages as a Shift_JIS page list plus a send-instruction file placed in
 * queue folders. Page_Load reads the key (NewsID, MediaID, NewsDate, SectionID, EditionID) from
 * the request and may replace every tPages row for that key through Insert_tPages. It then updates
 * tSchedule, calls CreateScheduleTable for a fixed schedule, clears the lock columns and reloads
 * the opener. All methods share one OracleCommand and one reader on a connection opened in
 * Page_Load and closed in Page_Unload. AddKeyParameters clears the parameter collection, so it
 * must run before any extra AddParameter call for the same statement.
 */
using System;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;

namespace PELMERIO.ASPX.Schedule
{
	public class PageEntry : System.Web.UI.Page
	{
		/// <summary>
		/// Opened in Page_Load and closed in Page_Unload; every query in the class runs on it.
		/// </summary>
		private OracleConnection			m_sqlConn;
		/// <summary>
		/// Reused for every statement; each caller sets CommandText and rebinds its parameters
		/// before executing.
		/// </summary>
		private OracleCommand				m_sqlCmd;
		/// <summary>
		/// Shared reader: LoadData uses it for the media row, and Select_tPages leaves it open on
		/// the page rows for CreateScheduleTable to read and close.
		/// </summary>
		private OracleDataReader			m_sqlDR;

		public  string								m_strNewsID;
		/// <summary>
		/// Filled by LoadData from mNewsName and written into the header of the exported file.
		/// </summary>
		public  string								m_strNewsName;
		public  string								m_strMediaID;
		/// <summary>
		/// External2ID of the media row, loaded by LoadData; it prefixes each generated page file
		/// name and fills the media ID tag.
		/// </summary>
		public  string								m_strMediaCD;
		public  string								m_strMediaName;
		public  string								m_strNewsDate;
		public  string								m_strSectionID;
		public  string								m_strEditionID;
		public  string								m_strFixed;
		public  string								m_strDateType;
		public  string								m_strDateBegin;
		public  string								m_strDateEnd;
		public  string								m_strPressName;
		/// <summary>
		/// Number of processes: how many four-field groups Insert_tPages reads from each page
		/// entry, and how many entries of Constants.PROCESSID CreateScheduleTable walks.
		/// </summary>
		public  int										m_nProcessCount = 0;
		
		/// <summary>
		/// A non-empty value means the posted PageInfo replaces the stored pages for this key.
		/// </summary>
		private string								m_strModify;

		private void Page_Load(object sender, System.EventArgs e)
		{
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();

			m_strNewsID					= Request["NewsID"];
			m_strMediaID				= Request["MediaID"];
			m_strNewsDate				= Request["NewsDate"];
			m_strSectionID			= Request["SectionID"];
			// A missing or empty section or edition falls back to the Constants defaults, so the
			// key used by every statement below always has these parts.
			if(m_strSectionID == null || m_strSectionID == "")
				m_strSectionID			= Constants.IDS_SECTIONID;
			m_strEditionID			= Request["EditionID"];
			if(m_strEditionID == null || m_strEditionID == "")
				m_strEditionID			= Constants.IDS_EDITIONID;
			m_strFixed					= Request["Fixed"];
			m_strDateType				= Request["DateType"];
			m_strDateBegin			= Request["DateBegin"];
			m_strDateEnd				= Request["DateEnd"];
			// These three values are trimmed directly, so the request must supply them, and
			// ProcessCount must parse as an integer.
			m_nProcessCount			= Convert.ToInt32(Request["ProcessCount"].Trim());
			m_strPressName			= Request["PressName"].Trim();
			m_strModify					= Request["Modify"].Trim();

			string	strSqlStmt;
			string	strPageInfo		= Request["PageInfo"];
			string[] strPageArray;
			// Page entries in PageInfo are separated by the full-width slash, not the ASCII one.
			char[] chrDelPage			= {'／'};

			if(m_strModify != "")
			{
				// Example: "xP1,...／xP2,...／" splits into three elements, the last one empty
				// because it follows the trailing separator.
				strPageArray				= (strPageInfo == null) ? new string[0] : strPageInfo.Split(chrDelPage);
				
				// Every stored page for the key is deleted first, so the inserts below rebuild the
				// layout from nothing; an empty PageInfo leaves the key with no pages.
				strSqlStmt	=	"delete from tPages " + 
												"where NewsID = :pNewsID " +
												" and MediaID = :pMediaID " +
												" and NewsDate = :pNewsDate " +
												" and SectionID = :pSectionID " +
												" and EditionID = :pEditionID ";
				m_sqlCmd.CommandText	= strSqlStmt;
				AddKeyParameters();
				m_sqlCmd.ExecuteNonQuery();	
				if(strPageInfo != null && strPageInfo != "")
				{
					// The loop stops before the last element, which follows the trailing
					// separator, and Substring(1) drops the first character of each entry. In the
					// example above, "P1,..." and "P2,..." are inserted.
					for(int i = 0; i < strPageArray.Length-1 ; i++)
					{
						strPageInfo = strPageArray[i].Substring(1);
						Insert_tPages(strPageInfo);
					}
				}
			}

			// Stores the fixed flag and press name; this runs whether or not the pages were
			// rewritten.
			strSqlStmt	=	" update tSchedule " +
										" set FixedID= :pFixed, " +
										" PressName= :pPressName " +
										" where NewsID = :pNewsID " +
										" and MediaID = :pMediaID " +
										" and NewsDate = :pNewsDate " +
										" and SectionID = :pSectionID " +
										" and EditionID = :pEditionID ";
			m_sqlCmd.CommandText	= strSqlStmt;
			AddKeyParameters();
			AddParameter("pFixed", m_strFixed);
			AddParameter("pPressName", m_strPressName);
			m_sqlCmd.ExecuteNonQuery();

			// Only a fixed value of exactly "1" triggers the export. It runs after the update
			// above, so the schedule row already holds the new values.
			if(m_strFixed == "1")
				CreateScheduleTable();

			// The lock columns are cleared last, so they stay set if any earlier step throws.
			strSqlStmt	=	" update tSchedule " +
										" set LockTime='',LockUser='',LockAddr='' " +
										" where NewsID = :pNewsID " +
										" and MediaID = :pMediaID " +
										" and NewsDate = :pNewsDate " +
										" and SectionID = :pSectionID " +
										" and EditionID = :pEditionID ";
			m_sqlCmd.CommandText	= strSqlStmt;
			AddKeyParameters();
			m_sqlCmd.ExecuteNonQuery();
			// Reloads the list page in the opener window's parent with the news, media and date
			// filter, then closes this window; Response.End stops any further output.
			Response.Write("<script language='jscript'>"
				           + "window.opener.parent.location.replace('ScheduleList.aspx?NewsID=" + PageWait.EncodeQueryValue(m_strNewsID) + "&MediaID=" + PageWait.EncodeQueryValue(m_strMediaID) 
			             + "&DateType=" + PageWait.EncodeQueryValue(m_strDateType) + "&DateBegin=" + PageWait.EncodeQueryValue(m_strDateBegin) 
			             + "&DateEnd=" + PageWait.EncodeQueryValue(m_strDateEnd) + "');window.close();</script>");
			Response.End();
		}

		/// <summary>
		/// Inserts one tPages row per process from a single comma-separated page entry. Fields 0 to
		/// 3 (PageID, StyleID, ColorID, AdvertHeight) are shared by all rows, and process i uses
		/// fields 4+4i, 5+4i and 6+4i as ProcessID, ReferProcessID and GenreID. With
		/// m_nProcessCount 2, the second row reads fields 8, 9 and 10, so an entry needs at least
		/// 3+4×m_nProcessCount fields; field 7+4i is never read.
		/// </summary>
		private void Insert_tPages(string p_strPageInfo)
		{
			string	strSqlStmt;
			string	strTemp			= p_strPageInfo;
			string[] strParaArray;
			char[] chrDelPara			= {','};

			strParaArray		= strTemp.Split(chrDelPara);

			for(int i = 0; i < m_nProcessCount; i ++)
			{
				// A page that refers to another process gets genre "000". Select_tPages filters
				// those rows out, so the referenced row supplies the genre.
				if(strParaArray[5+4*i] != "")
					strParaArray[6+4*i] = "000";

				strSqlStmt	=	" insert into tPages " +
											" (NewsID,MediaID,NewsDate,SectionID,EditionID, " +
											" PageID,StyleID,ColorID,AdvertHeight, " +
											" ProcessID,ReferProcessID,GenreID ) " +
											" values ( " +
											" :pNewsID," +
											" :pMediaID," +
											" :pNewsDate," +
											" :pSectionID," +
											" :pEditionID," +
											" :pPageID," +
											" :pStyleID," +
											" :pColorID," +
											" :pAdvertHeight," +
											" :pProcessID," +
											" :pReferProcessID," +
											" :pGenreID ) ";
				m_sqlCmd.CommandText	= strSqlStmt;
				// Rebinding inside the loop is required because AddKeyParameters clears the
				// previous row's parameters.
				AddKeyParameters();
				AddParameter("pPageID", strParaArray[0]);
				AddParameter("pStyleID", strParaArray[1]);
				AddParameter("pColorID", strParaArray[2]);
				AddParameter("pAdvertHeight", strParaArray[3]);
				AddParameter("pProcessID", strParaArray[4+4*i]);
				AddParameter("pReferProcessID", strParaArray[5+4*i]);
				AddParameter("pGenreID", strParaArray[6+4*i]);
				m_sqlCmd.ExecuteNonQuery();	
			}
		}

		/// <summary>
		/// Builds and queues the export for a fixed schedule. The issue date written out is
		/// NewsDate plus one day, and the paths and FTP settings are read from mSystemInfo. The
		/// data file is written to a temp file, copied into the schedule queue and deleted. The
		/// send file then points at that queued copy and is itself copied into the send queue and
		/// deleted. Finally tSchedule gets SendStatus '5' and the current time.
		/// </summary>
		private void CreateScheduleTable()
		{
			DateTime		dtSendDate				= Convert.ToDateTime(m_strNewsDate);
			dtSendDate									= dtSendDate.AddDays(1);
			string			strSendFolderPath		= GetProfileString("PELMERIOInfo", "SystemRoot");
			string			strSendQueuePath		= GetProfileString("ScheduleSendInfo", "SendQueuePath");
			string			strRemoteFilePath		= GetProfileString("ScheduleSendInfo", "SendFileName");
			string			strFTPServer				= GetProfileString("ScheduleSendInfo", "FTPServer");
			string			strFTPUserID				= GetProfileString("ScheduleSendInfo", "UserID");
			string			strFTPPassword			= GetProfileString("ScheduleSendInfo", "Password");
			string			strFTPSubFolder			= GetProfileString("ScheduleSendInfo", "SubFolder");
			string			strScheduleQueue		= GetProfileString("ScheduleSendInfo", "ScheduleQueue");
			string			strScheduleData			= System.IO.Path.GetTempFileName();
			string			strScheduleSend			= System.IO.Path.GetTempFileName();

			// #ROOT# in the queue path settings is replaced with the system root. Every folder
			// path is given a trailing backslash so the file names appended later form valid
			// paths.
			if(!strSendFolderPath.EndsWith(@"\"))
				strSendFolderPath	= strSendFolderPath + @"\";
			strScheduleQueue	= strScheduleQueue.Replace(@"#ROOT#",strSendFolderPath);
			if(!strScheduleQueue.EndsWith(@"\"))
				strScheduleQueue	= strScheduleQueue + @"\";
			strSendQueuePath	= strSendQueuePath.Replace(@"#ROOT#",strSendFolderPath);
			if(!strSendQueuePath.EndsWith(@"\"))
				strSendQueuePath	= strSendQueuePath + @"\";

			int	nPageCount	= 0;
			int	nPageOffset	= 0;
			int	nTotalPageCount	= 0;
			// Returns the page count of this section, the count of pages in earlier sections
			// (added to section page numbers to get absolute ones), and the total for the date.
			LoadData(out nPageCount,out nPageOffset,out nTotalPageCount);

			string strLine;
			
			System.IO.TextWriter a_WriteObj_tw	= new System.IO.StreamWriter(strScheduleData,false,System.Text.Encoding.GetEncoding("Shift_JIS"));
			strLine	= "# create : " + System.DateTime.Now;
			a_WriteObj_tw.WriteLine(strLine);
			//　紙定義
			a_WriteObj_tw.WriteLine("<紙定義>");
			strLine	= "<紙名称>" + m_strNewsName + "</紙名称>";
			a_WriteObj_tw.WriteLine(strLine);
			strLine = "<発行日>" + dtSendDate.ToString("yyyyMMdd") + "</発行日>";
			a_WriteObj_tw.WriteLine(strLine);
			// 媒体情報
			a_WriteObj_tw.WriteLine("<媒体>");
			strLine = "<媒体名>" + m_strMediaName + "</媒体名>";
			// Write rather than WriteLine, so the media name and media ID share one line.
			a_WriteObj_tw.Write(strLine);
			strLine = "<媒体ID>" + m_strMediaCD + "</媒体ID>";
			a_WriteObj_tw.WriteLine(strLine);
			// T_PAGES テーブル
			for(int i = 0; i < m_nProcessCount; i++)
			{
				// When Select_tPages returns true, it has left m_sqlDR open on the rows.
				if(Select_tPages(Constants.PROCESSID[i]))
				{
					int		nLoopCount		= 0;
					string	strLeftName		= "";
					string	strRightName	= "";
					while(m_sqlDR.Read())
					{
						bool	bIsSpread			= Common.IsSpread((string)m_sqlDR["StyleID"]);
						int	nPageID				= Convert.ToInt32(m_sqlDR["PageID"]);

						// The process header lines are written once, before the first page row.
						if(nLoopCount == 0)
						{
							strLine = "<工程>" + Constants.PROCESSID[i] + "</工程>"; a_WriteObj_tw.WriteLine(strLine);
							strLine = "<総頁数>" + nTotalPageCount.ToString("000") + "</総頁数>"; a_WriteObj_tw.WriteLine(strLine);
							strLine = "<部番号>" + m_sqlDR["SectionID"] + "</部番号>"; a_WriteObj_tw.WriteLine(strLine);
							strLine = "<部内頁数>" + nPageCount.ToString("00") + "</部内頁数>"; a_WriteObj_tw.WriteLine(strLine);
						}
						// Each page is one line: the fields are written with Write, and the
						// WriteLine for the genre name ends the line.
						strLine = "<部頁番号>" + nPageID.ToString("000") + "</部頁番号>"; a_WriteObj_tw.Write(strLine);
						// Absolute page number: with 12 pages in earlier sections, section page 3
						// becomes "015".
						strLine = "<頁番号>" + (nPageID+nPageOffset).ToString("000") + "</頁番号>"; a_WriteObj_tw.Write(strLine);
						strLine = "<色>" + m_sqlDR["Color"] + "</色>";	a_WriteObj_tw.Write(strLine);
						strLine = "<版数>" + m_sqlDR["EditionID"] + "</版数>";	a_WriteObj_tw.Write(strLine);
						strLine = "<形態>" + m_sqlDR["ExternalID"] + "</形態>";	a_WriteObj_tw.Write(strLine);

						string	strFileName;
						// Spread pages share a file name with their partner. The last page of the
						// section reuses page 1's name, and an odd page above 1 reuses the name
						// saved from the preceding even page; every other page gets a new name.
						// With 8 pages, all spread: page 2 builds its own name and page 3 reuses
						// it, while page 8 reuses page 1's name.
						if(bIsSpread && nPageID == nPageCount)
						{	// 見開きページ対応（最終頁の場合は左の頁）
							strFileName		= strRightName;
						}
						else if(bIsSpread && (nPageID%2 != 0) && nPageID > 1)	// 右側のページ
						{	// 見開きページ対応（見開きページ判定と右頁）  1ページは右なので対象外
							strFileName		= strLeftName;
						}
						else
						{	// ファイル名の生成
							strFileName				= m_strMediaCD + "_";
							if(m_sqlDR["ReferProcessID"].ToString() == "")
								strFileName			= strFileName + m_sqlDR["ProcessID"].ToString();
							else
								strFileName			= strFileName + m_sqlDR["ReferProcessID"].ToString();
							// The name is MediaCD_, then the referenced process or else the row's
							// own process, then _MMdd of the issue date, _edition and _absolute
							// page. For example, section page 5 with offset 12 ends in "_017".
							strFileName				= strFileName + "_" + dtSendDate.ToString("MMdd") + "_" + m_strEditionID + "_" + (nPageID+nPageOffset).ToString("000");
						}
						strLine		= "<ファイル名>" + strFileName + "</ファイル名>";	a_WriteObj_tw.Write(strLine);
						strLine		= "<面名称>" + m_sqlDR["GenreName"] + "</面名称>";	a_WriteObj_tw.WriteLine(strLine);

						// Saves names for the partner pages handled above; any other page clears
						// the saved left name.
						if(bIsSpread && nPageID == 1)
						{	// 見開きページ対応 
							strRightName	= strFileName;		// 右頁退避
						}
						else if(bIsSpread && (nPageID%2 == 0))	// 左側のページ
						{	// 見開きページ対応 
							strLeftName		= strFileName;	// 左頁退避
						}
						else
						{
							strLeftName		= "";
						}
						nLoopCount ++;
					}
					m_sqlDR.Close();
				}
			}
			a_WriteObj_tw.WriteLine("</媒体>");
			a_WriteObj_tw.WriteLine("</紙定義>");
			a_WriteObj_tw.Close();
			m_sqlDR.Close();

			string				strFilePath;
			// Queued under the temp file's own name; the overwrite flag replaces any existing file
			// with that name.
			System.IO.File.Copy(strScheduleData,strScheduleQueue+System.IO.Path.GetFileName(strScheduleData),true);
			strFilePath		= strScheduleQueue+System.IO.Path.GetFileName(strScheduleData);
			System.IO.File.Delete(strScheduleData);

			string				strSection;
			// Converting through UInt16 drops leading zeros (section "02" becomes "2") before
			// Common.ToWide, so SectionID must be numeric.
			strSection			= Common.ToWide(Convert.ToString(Convert.ToUInt16(m_strSectionID)));
			// Placeholders in the remote file name setting are replaced with the media name, the
			// section, and the month and day of the issue date.
			strRemoteFilePath		= strRemoteFilePath.Replace("#MEDIA#",m_strMediaName);
			strRemoteFilePath		= strRemoteFilePath.Replace("#SECTION#",strSection);
			strRemoteFilePath		= strRemoteFilePath.Replace("#MONTH#",dtSendDate.ToString("MM"));
			strRemoteFilePath		= strRemoteFilePath.Replace("#DAY#",dtSendDate.ToString("dd"));

			// The send instruction is in INI form: the path of the queued data file, the FTP
			// server, account and folder, the remote file name, and the schedule key.
			a_WriteObj_tw	= new System.IO.StreamWriter(strScheduleSend,false,System.Text.Encoding.GetEncoding("Shift_JIS"));
			a_WriteObj_tw.WriteLine(@"[SourceFile]");
			a_WriteObj_tw.WriteLine(@"Type=1");
			a_WriteObj_tw.WriteLine("FilePath="+strFilePath);
			a_WriteObj_tw.WriteLine(@"[SendInfo]");
			a_WriteObj_tw.WriteLine("Server="+strFTPServer);
			a_WriteObj_tw.WriteLine("UserID="+strFTPUserID);
			a_WriteObj_tw.WriteLine("Password="+strFTPPassword);
			a_WriteObj_tw.WriteLine("SubFolder="+strFTPSubFolder);
			a_WriteObj_tw.WriteLine("FileName="+strRemoteFilePath);
			a_WriteObj_tw.WriteLine(@"[PELMERIOIndex]");
			a_WriteObj_tw.WriteLine("NewsID="+m_strNewsID);
			a_WriteObj_tw.WriteLine("MediaID="+m_strMediaID);
			a_WriteObj_tw.WriteLine("NewsDate="+m_strNewsDate);
			a_WriteObj_tw.WriteLine("SectionID="+m_strSectionID);
			a_WriteObj_tw.WriteLine("EditionID="+m_strEditionID);
			a_WriteObj_tw.Close();

			System.IO.File.Copy(strScheduleSend,strSendQueuePath+System.IO.Path.GetFileName(strScheduleSend),true);
			System.IO.File.Delete(strScheduleSend);

			string	strSqlStmt;
			// Runs only after both files are queued.
			strSqlStmt	=	"update tSchedule " +
										" set SendStatus='5', SendTime=sysdate " +
										" where NewsID= :pNewsID " +
										" and MediaID= :pMediaID " +
										" and NewsDate= :pNewsDate " +
										" and SectionID= :pSectionID " +
										" and EditionID= :pEditionID ";
			m_sqlCmd.CommandText	= strSqlStmt;
			AddKeyParameters();
			m_sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Fills m_strNewsName, m_strMediaName and m_strMediaCD, and returns three counts of
		/// process 'A' pages. The page count covers pages of this key. The offset covers edition
		/// '01' pages in sections below this one, and the total covers edition '01' pages for the
		/// whole date. Example: sections 1 and 2 with 12 and 8 pages give section 2 a page count of
		/// 8, an offset of 12 and a total of 20.
		/// </summary>
		private void LoadData(out int		p_nPageCount,
													out int		p_nPageOffset,
													out int		p_nTotalPageCount)
		{
			m_sqlCmd.CommandText	= "select rtrim(nvl(NewsName,' ')) from mNewsName where NewsID= :pNewsID ";
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			// ExecuteScalar returns null when no news row matches, which leaves the name null.
			m_strNewsName		= (string)m_sqlCmd.ExecuteScalar();
			
			m_sqlCmd.CommandText	= "select rtrim(nvl(MediaName,' ')) MediaName, " +
																"   rtrim(nvl(External2ID,' ')) External2ID from mMedia " +
																" where NewsID= :pNewsID " +
																"	and MediaID= :pMediaID ";
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			m_sqlDR	= m_sqlCmd.ExecuteReader();
			// Without a media row, the media name and code keep their earlier values, which are
			// null on a new page.
			if(m_sqlDR.Read())
			{
				m_strMediaName	= (string)m_sqlDR["MediaName"];
				m_strMediaCD		= (string)m_sqlDR["External2ID"];
			}
			m_sqlDR.Close();

			m_sqlCmd.CommandText	= "select count(PageID) " + 
																" from tPages " +
																" where NewsID = :pNewsID " +
																"   and NewsID = :pNewsID " +
																"   and MediaID = :pMediaID " +
																"   and NewsDate = :pNewsDate " +
																"   and SectionID = :pSectionID " +
																"   and EditionID = :pEditionID " +
																"   and ProcessID = 'A' ";
			// AddKeyParameters clears the two media parameters bound above before binding the full
			// key.
			AddKeyParameters();
			p_nPageCount	= Convert.ToInt32(m_sqlCmd.ExecuteScalar());

			m_sqlCmd.CommandText	= "select count(PageID) " + 
																" from tPages " +
																" where NewsID = :pNewsID " +
																"   and NewsID = :pNewsID " +
																"   and MediaID = :pMediaID " +
																"   and NewsDate = :pNewsDate " +
																"   and SectionID < :pSectionID " +
																"   and EditionID = '01' " +
																"   and ProcessID = 'A' ";
			// No EditionID parameter is bound here because the query fixes edition '01'.
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			AddParameter("pNewsDate", m_strNewsDate);
			AddParameter("pSectionID", m_strSectionID);
			p_nPageOffset	= Convert.ToInt32(m_sqlCmd.ExecuteScalar());

			m_sqlCmd.CommandText	= "select count(PageID) " + 
																" from tPages " +
																" where NewsID = :pNewsID " +
																"   and NewsID = :pNewsID " +
																"   and MediaID = :pMediaID " +
																"   and NewsDate = :pNewsDate " +
																"   and EditionID = '01' " +
																"   and ProcessID = 'A' ";
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			AddParameter("pNewsDate", m_strNewsDate);
			p_nTotalPageCount	= Convert.ToInt32(m_sqlCmd.ExecuteScalar());

		}

		/// <summary>
		/// Returns false when the process has no pages for the key without a ReferProcessID, and
		/// leaves m_sqlDR untouched in that case. Otherwise it opens m_sqlDR on the page rows and
		/// returns true; the caller must read and close the reader. For each page of the process
		/// (t4), t1 is either that page's own row or the row of the process it refers to. Rows with
		/// genre "000" are dropped, so a referring page is listed with the referenced row's style,
		/// color and genre.
		/// </summary>
		private bool Select_tPages(char p_strProcessID)
		{
			m_sqlCmd.CommandText	= "select count(PageID) count " + 
																" from tPages " +
																" where NewsID = :pNewsID " +
																"   and NewsID = :pNewsID " +
																"   and MediaID = :pMediaID " +
																"   and NewsDate = :pNewsDate " +
																"   and SectionID = :pSectionID " +
																"   and EditionID = :pEditionID " +
																"   and ProcessID = :pProcessID " +
																"   and rtrim(ReferProcessID) is null ";
			AddKeyParameters();
			AddParameter("pProcessID", p_strProcessID.ToString());
			int nCount	= Convert.ToInt32(m_sqlCmd.ExecuteScalar());
			if(nCount == 0)
				return false;
			else
			{
				// Color is four characters: each is C, M, Y or K when that plane flag is '1', and
				// a space otherwise. Rows come sorted by section, edition and page.
				m_sqlCmd.CommandText	= "select t1.SectionID as SectionID, t1.PageID as PageID, " +
																	"  decode(nvl(t3.PlaneC,'0'),'1','C',' ') " +
																	"  || decode(nvl(t3.PlaneM,'0'),'1','M',' ') " +
																	"  || decode(nvl(t3.PlaneY,'0'),'1','Y',' ') " +
																	"  || decode(nvl(t3.PlaneK,'0'),'1','K',' ') as Color, " +
																	"  t1.EditionID as EditionID, " + 
																	"  nvl(t1.StyleID,' ') as StyleID, " + 
																	"  nvl(t1.ProcessID,'') as ProcessID, " + 
																	"  nvl(t1.ReferProcessID,'') as ReferProcessID, " + 
																	"  nvl(rtrim(t2.GenreName),'(未定)') as GenreName, " +
																	"  nvl(t5.ExternalID,'01') as ExternalID " + 
																	" from tPages t1, mGenre t2, mColor t3, tPages t4, mStyle t5 " + 
																	" where t1.NewsID = t2.NewsID(+) " +
																	"  and t1.MediaID = t2.MediaID(+) " +
																	"  and t1.GenreID = t2.GenreID(+) " +
																	"  and t1.NewsID = t3.NewsID(+) " +
																	"  and t1.ColorID = t3.ColorID(+) " +
																	"  and t1.NewsID = t4.NewsID(+) " +
																	"  and t1.MediaID = t4.MediaID(+) " +
																	"  and t1.NewsDate = t4.NewsDate(+) " +
																	"  and t1.SectionID = t4.SectionID(+) " +
																	"  and t1.EditionID = t4.EditionID(+) " +
																	"  and t1.PageID = t4.PageID(+) " +
																	"  and t1.GenreID <> '000' " +
																	"  and t4.ProcessID = :pProcessID " +
																	"  and ( t1.ProcessID = t4.ReferProcessID " +
																	"  or t1.ProcessID = :pProcessID)" +
																	"  and t1.NewsID = :pNewsID " +
																	"  and t1.MediaID = :pMediaID " +
																	"  and t1.NewsDate = :pNewsDate " +
																	"  and t1.SectionID = :pSectionID " +
																	"  and t1.EditionID = :pEditionID " +
																	"  and t5.NewsID(+)=t1.NewsID " + 
																	"  and t5.MediaID(+)=t1.MediaID " + 
																	"  and t5.StyleID(+)=t1.StyleID " + 
																	" order by SectionID,EditionID,PageID ";
				m_sqlDR		= m_sqlCmd.ExecuteReader();
				return true;
			}
		}

		/// <summary>
		/// Reads one setting from mSystemInfo by section and entry name; ExecuteScalar yields null
		/// when no row matches.
		/// </summary>
		private string GetProfileString(string p_strSection,string p_strEntry)
		{
			string	strSqlStmt;
			strSqlStmt	= " select nvl(ValueString,'') " +
										" from mSystemInfo " +
										" where SectionName = :pSection " +
										" and EntryName = :pEntry " +
										" ";
			m_sqlCmd.CommandText	= strSqlStmt;
			m_sqlCmd.Parameters.Clear();
			AddParameter("pSection", p_strSection);
			AddParameter("pEntry", p_strEntry);
			return (string)m_sqlCmd.ExecuteScalar();
		}

		private void AddKeyParameters()
		{
			m_sqlCmd.Parameters.Clear();
			AddParameter("pNewsID", m_strNewsID);
			AddParameter("pMediaID", m_strMediaID);
			AddParameter("pNewsDate", m_strNewsDate);
			AddParameter("pSectionID", m_strSectionID);
			AddParameter("pEditionID", m_strEditionID);
		}

		/// <summary>
		/// A null value is bound as DBNull, so a missing request value reaches SQL as NULL.
		/// </summary>
		private void AddParameter(string p_strName, object p_objValue)
		{
			object	objValue	= p_objValue;
			if(objValue == null)
				objValue	= DBNull.Value;
			m_sqlCmd.Parameters.Add(new OracleParameter(p_strName, objValue));
		}

		private void Page_Unload(object sender, System.EventArgs e)
		{
		  m_sqlConn.Close();
	  }

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
