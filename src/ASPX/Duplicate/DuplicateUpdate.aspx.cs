/*
 * Copies one page schedule, identified by the source key posted from the form, to a list of target
 * regions and dates, then writes the trigger, batch and queue files that drive a batch job for
 * each copied page. Page_Load splits the comma-separated target lists. For each target it runs
 * InsertDuplicate to replace the target rows in tSchedule, tPages and tAdvert with copies of the
 * source rows, then GetPathInformation to load media, region, date and template settings into
 * fields, then CheckCommandText to walk the source pages. For each selected page,
 * CreateCommandText writes a margin trigger, an optional guideline trigger, an advert trigger, a
 * batch file and a queue entry, each built by replacing #...# and %...% placeholders in templates.
 * Every query runs through the one shared m_sqlCmd, and the per-page writers read fields that
 * GetPathInformation fills, so the three calls must keep their order.
 */
using System;
using System.Collections;
using System.IO;
using System.Globalization;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.OracleClient;
using PELMERIO;

namespace PELMERIO.ASPX.Duplicate
{
	/// <summary>
	/// DuplicateUpdate の概要の説明です。
	/// </summary>
	public class DuplicateUpdate : System.Web.UI.Page
	{
		//SQLコネクション
		private OracleConnection m_sqlConn;
		/// <summary>
		/// The only command object in the page. Every method sets its CommandText and executes it,
		/// so a query text stays in place only until the next method that issues SQL.
		/// </summary>
		private OracleCommand m_sqlCmd;

		//パラメータ
		public string m_strNewsID;
		public string m_strMediaID;
		public string m_strMediaName;
		/// <summary>
		/// Kept as the raw posted text, with no quote doubling. The source-page queries compare it
		/// with to_char(NewsDate,'yyyy/mm/dd'), so they match only when the form posts the date in
		/// that form.
		/// </summary>
		public string m_strNewsDate;
		public string m_strRegionID;
		/// <summary>
		/// Name, mark, subtitle and cooperator of the current target region. GetPathInformation
		/// reads them for each loop pass, and they are substituted into path and trigger templates.
		/// </summary>
		public string m_strRegionName;
		public string m_strRegionName_S;
		public string m_strRegionSubTitle;
		public string m_strRegionCooperater;
		public string m_strSectionID;
		public string m_strEditionID;

		/// <summary>
		/// Source date parsed from the form. InsertDuplicate uses its short date string to find the
		/// rows to copy.
		/// </summary>
		public DateTime m_dtNewsDate;
		public string m_strYear;
		/// <summary>
		/// Date parts of the current target date, set in GetPathInformation. The era name and the
		/// year within the era come from the Japanese calendar; the others come from the plain
		/// date.
		/// </summary>
		public string m_strJEra;
		public string m_strJYear;
		public string m_strMonth;
		public string m_strDay;
		public string m_strWeekday;
		/// <summary>
		/// Lookup tables read by LoadNMTable and kept sorted with NMComparer. m_arDateNM supplies
		/// month and day texts, and m_arPageNM supplies page texts, for the %...% placeholders.
		/// </summary>
		public ArrayList m_arDateNM;
		public ArrayList m_arPageNM;
		/// <summary>
		/// Month and day looked up in m_arDateNM for the target date. When the table has no entry
		/// they fall back to m_strMonth and m_strDay.
		/// </summary>
		public string m_strNMMonth;
		public string m_strNMDay;


		//SystemInfo
		public string m_strEdiText;
		/// <summary>
		/// Base folders read from the SDIGIInfo section. They replace #EDITXT#, #EDIBATCH# and
		/// #EDIGAZOU# in the save and image paths.
		/// </summary>
		public string m_strEdiBatch;
		public string m_strEdiGazou;
		/// <summary>
		/// Replaces #ROOT# in every template and table path. The m_strTrg... fields hold the
		/// template paths for the current media, with #ROOT# and #MEDIA# already filled.
		/// </summary>
		public string m_strSystemRoot;
		public string m_strTrgMarginSpread;
		public string m_strTrgMarginRight;
		public string m_strTrgMarginLeft;
		public string m_strTrgBottomAdvert;
		public string m_strTrgInnerAdvert;
		public string m_strTrgGuideline;
		
		/// <summary>
		/// Command line template from mSystemInfo BatchJobInfo/CommandLine. It is read directly
		/// rather than through GetProfileString, so it is not trimmed. BatchQueCommandText replaces
		/// #BATCHFILE# for each page.
		/// </summary>
		public string m_strCommandLine;

		/// <summary>
		/// Save paths with #EDITXT# or #EDIBATCH#, #MEDIA#, #REGION#, #MONTH# and #DAY# already
		/// filled for the current target. Each page fills the remaining #GENRE#, #PAGE# or
		/// #PROCESS# on a local copy, so these fields can be reused for the next page.
		/// </summary>
		public string m_strSaveAdvertAutoTrg;
		public string m_strSaveAdvertManualTrg;
		public string m_strSaveGuidelineTrg;
		public string m_strSaveBatchPath;

		public string m_strBottomAdvertImageDir;
		public string m_strInnerAdvertImageDir;

		/// <summary>
		/// Command templates for the batch file. GetPathInformation fills the target values, and
		/// BatchQueCommandText finishes them for each page.
		/// </summary>
		public string m_strCreateDocumentGroupCommand;
		public string m_strCopyDocumentCommand;
		public string m_strLoadGuidelineTriggerCommand;
		public string m_strLoadAdvertTriggerCommand;
		public string m_strLoadMarginTriggerCommand;
		/// <summary>
		/// ProcessID of the page row being handled, set inside the CheckCommandText loop. Every
		/// per-page path and command with a #PROCESS# placeholder reads it.
		/// </summary>
		public string m_strProcessID;

		/// <summary>
		/// Folder that receives the queue entries written at the end of BatchQueCommandText.
		/// </summary>
		public string m_strQueuePath;

		public int m_nPageCount;

		/// <summary>
		/// Series taken from the form list for the current target. Volume and issue are read back
		/// from the copied tSchedule row.
		/// </summary>
		public string m_strSeriesID;
		public string m_strVolumeNumber;
		public string m_strIssueNumber;

		//メディア情報
		public int m_nLeftOffset;
		/// <summary>
		/// Layout integers from mMedia that the triggers write divided by 100. Spread values apply
		/// to spread-style pages and blanket values to all other pages.
		/// </summary>
		public int m_nSpreadLeftOffset;
		private int m_nSpreadWidth;
		private int m_nBlanketWidth;
		private int m_nBlanketOriginX;
		private int m_nSpreadOriginX;
		private int m_nSpreadRightOffset;
		/// <summary>
		/// Stage count of the media. A bottom advert whose Stages differs from it gets both a
		/// guideline trigger and a load-guideline command.
		/// </summary>
		private int m_nStageCount;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Opens one connection for the whole request and binds the shared command to it; every
			// later query reuses both.
			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;

			m_sqlConn.Open();

			//予定入力画面と同じ情報(コピー先)
			m_strNewsID = Request["txtNewsID"].Trim().Replace("'", "''");
			m_strMediaID = Request["txtMediaID"].Trim().Replace("'", "''");
			m_strRegionID = Request["txtRegionID"].Trim().Replace("'", "''");
			m_strNewsDate = Request["txtNewsDate"].Trim();
			m_dtNewsDate = Convert.ToDateTime(Request["txtNewsDate"]);
			m_strSectionID = Request["txtSectionID"].Trim().Replace("'", "''");
			m_strEditionID = Request["txtEditionID"].Trim().Replace("'", "''");

			//予定入力画面とは違う、コピー元の地方とコピー先の地方リスト（CSV)
			string strDlcRegionID = Request["txtDlcRegionID"].Trim().Replace("'", "''");		//副本用区域ID
			// The date list is not trimmed or quote-doubled. Each item is parsed with
			// Convert.ToDateTime and also passed as raw text to InsertDuplicate and
			// CheckCommandText.
			string strDlcNewsDate = Request["txtDlcNewsDate"];				//副本用報道日
			string strDlcSeriesID = Request["txtDlcNSeriesID"].Trim().Replace("'", "''");		//副本用シリーズID

			//地方数分繰り返し、複製する
			string[] arrDlcRegionID	 = strDlcRegionID.Split(',');
			string[] arrDlcNewsDate	 = strDlcNewsDate.Split(',');
			string[] arrDlcSeriesID = strDlcSeriesID.Split(',');

			// The three lists are matched by position, so the date and series lists need at least
			// as many items as the region list. For example, regions "A,B" with series "S1,S2"
			// copy to A with S1 on the first pass. InsertDuplicate must run first so that
			// GetPathInformation finds the new target tSchedule row for volume and issue.
			// GetPathInformation must run before CheckCommandText because the writers read the
			// fields it fills.
			for(int i=0; i<arrDlcRegionID.Length; i++)
			{
				InsertDuplicate(arrDlcRegionID[i], arrDlcNewsDate[i], arrDlcSeriesID[i]);

				// The target date is parsed again here for GetPathInformation; InsertDuplicate and
				// CheckCommandText take the raw text instead.
				DateTime dtNewsDate = Convert.ToDateTime(arrDlcNewsDate[i]);

				GetPathInformation(m_strRegionID,arrDlcRegionID[i], dtNewsDate,arrDlcSeriesID[i]);

				CheckCommandText(arrDlcRegionID[i], arrDlcNewsDate[i]);
			}

		}


		/// <summary>
		/// 複製処理自身
		/// tSchedule（予定情報）と、tPage（面情報）と、tAdvert（広告情報）の
		/// レコードを、地方数分複製する
		/// </summary>
		/// <param name="strDlcRegionID"></param>
		/// <param name="strDlcNewsDate"></param>
		/// <param name="strDlcSeriesID"></param>
		private void InsertDuplicate(string strDlcRegionID, string strDlcNewsDate, string strDlcSeriesID)
		{
			// All three tables are handled the same way: delete the target's rows, then INSERT ...
			// SELECT the source rows with RegionID and NewsDate replaced by the target's. Running
			// again for the same target therefore replaces rows rather than adding them. Rows are
			// matched by comparing to_char(NewsDate,'yyyy/mm/dd') with ToShortDateString, so
			// matching depends on the running culture's short date pattern producing that same
			// form.
			DateTime dtNewsDate = Convert.ToDateTime(strDlcNewsDate);

			//--------------- 予定情報の複製 ---------------

			//先に既存のレコードを削除
			m_sqlCmd.CommandText =
				"delete tSchedule " +
				"WHERE NewsID = '" + m_strNewsID + "' " +
				"    AND MediaID = '" + m_strMediaID + "' " +
				"    AND RegionID = '" + strDlcRegionID + "' " +
				"    AND to_char(NewsDate,'yyyy/mm/dd') = '" + dtNewsDate.ToShortDateString() + "' " +
				"    AND SectionID = '" + m_strSectionID + "' " +
				"    AND EditionID = '" + m_strEditionID + "' ";
			m_sqlCmd.ExecuteNonQuery();

			//INSERT INTO SELECTで、tScheduleをコピー地方数分実行
			m_sqlCmd.CommandText =
				"INSERT INTO tSchedule " +
				" (NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID, 		" +
				"SeriesID, VolumeNumber, IssueNumber, FixedID) " +
				" SELECT NewsID," +
				"MediaID, " +
				"'" + strDlcRegionID + "', " +
				"'" + dtNewsDate.ToShortDateString() + "', " +
				" SectionID, EditionID, " +
				"'" + strDlcSeriesID + "', " +	//シリーズIDは、画面の情報を使う
				" VolumeNumber, IssueNumber, FixedID " +
				" FROM tSchedule " +
				" WHERE NewsID = '" + m_strNewsID + "' " +
				"    AND MediaID = '" + m_strMediaID + "' " +
				"    AND RegionID = '" + m_strRegionID + "' " +
				"    AND to_char(NewsDate,'yyyy/mm/dd') = '" + m_dtNewsDate.ToShortDateString() + "' " +
				"    AND SectionID = '" + m_strSectionID + "' " +
				"    AND EditionID = '" + m_strEditionID + "' ";
			// Only RegionID, NewsDate and SeriesID differ from the source schedule row; volume,
			// issue and FixedID are copied as they are.
			m_sqlCmd.ExecuteNonQuery();


			//--------------- 面情報の複製 ---------------

			//先に既存のレコードを削除
			m_sqlCmd.CommandText =
				"DELETE tPages " +
				"WHERE NewsID = '" + m_strNewsID + "' " +
				"    AND MediaID = '" + m_strMediaID + "' " +
				"    AND RegionID = '" + strDlcRegionID + "' " +
				"    AND to_char(NewsDate,'yyyy/mm/dd') = '" + dtNewsDate.ToShortDateString() + "' " +
				"    AND SectionID = '" + m_strSectionID + "' " +
				"    AND EditionID = '" + m_strEditionID + "' ";
			m_sqlCmd.ExecuteNonQuery();
			
			//INSERT INTO SELECTで、tPagesをコピー地方数分実行
			m_sqlCmd.CommandText =
				"INSERT INTO tPages " +
				" ( NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID, PageID,  " +
				"   GenreID, StyleID, ColorID, BuildBasis, BUILDBASISTIME, Stages,  " +
				"   SourceEditionID, CTPOutStatC, CTPOutStatM, CTPOutStatY, CTPOutStatK) " +
				" SELECT NewsID,MediaID," +
				"'" + strDlcRegionID + "', " +
				"'" + dtNewsDate.ToShortDateString() + "', " +
				"   SectionID,EditionID,PageID,GenreID,StyleID,ColorID,'7',sysdate, " +
				" 	Stages,SourceEditionID,'0','0','0','0' " +
				" FROM tPages " +
				" WHERE NewsID = '" + m_strNewsID + "' " +
				"    AND MediaID = '" + m_strMediaID + "' " +
				"    AND RegionID = '" + m_strRegionID + "' " +
				"    AND to_char(NewsDate,'yyyy/mm/dd') = '" + m_dtNewsDate.ToShortDateString() + "' " +
				"    AND SectionID = '" + m_strSectionID + "' " +
				"    AND EditionID = '" + m_strEditionID + "' ";
			// Copied pages get a fixed BuildBasis of '7', the current sysdate as BUILDBASISTIME
			// and '0' in the four CTPOutStat columns. Every other listed column is copied from the
			// source page.
			m_sqlCmd.ExecuteNonQuery();
		
			//--------------- 広告情報の複製 ---------------

			//先に既存のレコードを削除
			m_sqlCmd.CommandText =
				"DELETE tAdvert " +
				"WHERE NewsID = '" + m_strNewsID + "' " +
				"    AND MediaID = '" + m_strMediaID + "' " +
				"    AND RegionID = '" + strDlcRegionID + "' " +
				"    AND to_char(NewsDate,'yyyy/mm/dd') = '" + dtNewsDate.ToShortDateString() + "' " +
				"    AND SectionID = '" + m_strSectionID + "' " +
				"    AND EditionID = '" + m_strEditionID + "' ";
			m_sqlCmd.ExecuteNonQuery();

			//INSERT INTO SELECTで、tAdvertをコピー地方数分実行
			m_sqlCmd.CommandText =
				"INSERT INTO tAdvert " +
				" ( NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID, PageID,  " +
				"   AdvertType,LocateID,ColorID,FileName,OwnerName,Remark,GenreID) " +
				" SELECT NewsID,MediaID," +
				"'" + strDlcRegionID + "', " +
				"'" + dtNewsDate.ToShortDateString() + "', " +
				"        SectionID, EditionID, PageID,AdvertType,LocateID,ColorID, " +
				"       FileName,OwnerName,Remark,GenreID " +
				" FROM tAdvert " +
				" WHERE NewsID = '" + m_strNewsID + "' " +
				"    AND MediaID = '" + m_strMediaID + "' " +
				"    AND RegionID = '" + m_strRegionID + "' " +
				"    AND to_char(NewsDate,'yyyy/mm/dd') = '" + m_dtNewsDate.ToShortDateString() + "' " +
				"    AND SectionID = '" + m_strSectionID + "' " +
				"    AND EditionID = '" + m_strEditionID + "' ";
			// Advert rows keep every listed column except region and date, so the source page's
			// bottom and inner adverts reappear under the target.
			m_sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Editセンター向けの、ジョブを作成する
		/// </summary>
		/// <param name="p_strRegionID">地方ID</param>
		/// <param name="p_strNewsDate">発行日</param>
		private void CheckCommandText(string p_strRegionID, string p_strNewsDate)
		{
			// Reads every page of the source schedule, not the target's: the source region and the
			// posted date text. The selected pages go to CreateCommandText with the target region
			// and date, which reach only the queue entry. The reader stays open while
			// CreateCommandText reassigns and executes m_sqlCmd for its own queries.
			m_sqlCmd.CommandText =
				"select PageID,StyleID,GenreID,ProcessID from tPages " +
				" where NewsID='" + m_strNewsID  + "' " + 
				"  and MediaID='" + m_strMediaID + "' " +
				"  and RegionID='" + m_strRegionID +"' " +
				"  and to_char(NewsDate,'yyyy/mm/dd')='" + m_strNewsDate + "' " +
				"  and SectionID='" + m_strSectionID + "' " +
				"  and EditionID='" + m_strEditionID + "' ";
			OracleDataReader mDataReader = m_sqlCmd.ExecuteReader();
			while(mDataReader.Read() == true)
			{
				//偶数ページ		：偶数ページ
				//Styleが見開き	：全部
				//↑どちらかに当てはまれば、対象になる
				bool bIsSpread = false;

				string strPageID = ((string)mDataReader["PageID"]).Trim();
				string strGenreID = ((string)mDataReader["GenreID"]).Trim();
				string strStyleID = ((string)mDataReader["StyleID"]).Trim();
				// ProcessID is kept in a field rather than passed down, so it must be set here
				// before CreateCommandText builds any path with #PROCESS#.
				m_strProcessID = Common.ToWide(mDataReader["ProcessID"].ToString().Trim());

				if(strStyleID == Constants.IDN_STYLECODE_SPREAD_A ||
					strStyleID == Constants.IDN_STYLECODE_SPREAD_B ||
					strStyleID == Constants.IDN_STYLECODE_SPREAD_C)
					bIsSpread = true;

				// A page is processed when it is not a spread style or when its number is even.
				// Page 4 as a spread runs, page 5 as a spread is skipped, and page 5 as a single
				// page runs. For a spread, the following page's adverts are read from the even
				// page as PageID+1 inside CreateAdvertTrigger.
				if(Convert.ToInt16(strPageID)%2==0 ||
					bIsSpread == false)
				{
					CreateCommandText(p_strRegionID,p_strNewsDate,
						strPageID,strGenreID,strStyleID,bIsSpread);
				}
			}
			mDataReader.Close();
		}

		/// <summary>
		/// ジョブ作成に必要な情報を集める
		/// </summary>
		/// <param name="p_strRegionID1">主画面の地方ID</param>
		/// <param name="p_strRegionID2">複製先の地方ID</param>
		/// <param name="p_dtNewsDate"></param>
		private void GetPathInformation(string p_strRegionID1,string p_strRegionID2,DateTime p_dtNewsDate, string p_strSeriesID)
		{
			// Loads everything the per-page writers need for one target: media layout, target
			// region texts, system paths, lookup tables, date texts, command templates, and the
			// target's volume and issue. p_strRegionID1 is the source region and is used only for
			// the source region name in the copy command; p_strRegionID2 is the target region.
			OracleDataReader mDataReader;
			
			m_sqlCmd.CommandText =
				"select nvl(MediaName,' ') MediaName, nvl(LeftOffset,0)LeftOffset, "+
				" nvl(SpreadLeftOffset,0)SpreadLeftOffset, "+
				" nvl(BasisPathBlanket,' ') BasisPathBlanket, "+
				" nvl(SpreadWidth,0)SpreadWidth , nvl(BlanketWidth,0)BlanketWidth , "+
				" nvl(SpreadRightOffset,0)SpreadRightOffset, "+
				" nvl(BlanketOriginX,0)BlanketOriginX, "+
				" nvl(SpreadOriginX,0)SpreadOriginX, "+
				" nvl(StageCount,0)StageCount " +
				" from mMedia " +
				" where NewsID = '" + m_strNewsID + "' " + 
				" and MediaID = '" + m_strMediaID + "' ";
			mDataReader = m_sqlCmd.ExecuteReader();
			// When the media row is missing, the name and offsets fall back to empty and zero, so
			// the later template replacements still run.
			if(mDataReader.Read())
			{
				m_strMediaName = ((string)mDataReader["MediaName"]).Trim();
				m_nLeftOffset = Convert.ToInt32(mDataReader["LeftOffset"]);
				m_nSpreadLeftOffset = Convert.ToInt32(mDataReader["SpreadLeftOffset"]);
				m_nSpreadWidth = Convert.ToInt32(mDataReader["SpreadWidth"]);
				m_nBlanketWidth = Convert.ToInt32(mDataReader["BlanketWidth"]);
				m_nSpreadRightOffset = Convert.ToInt32(mDataReader["SpreadRightOffset"]);
				m_nBlanketOriginX = Convert.ToInt32(mDataReader["BlanketOriginX"]);
				m_nSpreadOriginX = Convert.ToInt32(mDataReader["SpreadOriginX"]);
				m_nStageCount = Convert.ToInt16(mDataReader["StageCount"]);
			}
			else
			{
				m_strMediaName = "";
				m_nLeftOffset = 0;
				m_nSpreadLeftOffset = 0;
				m_nSpreadWidth = 0;
				m_nBlanketWidth = 0;
				m_nSpreadRightOffset = 0;
				m_nBlanketOriginX = 0;
				m_nSpreadOriginX = 0;
			}
			mDataReader.Close();

			//複製先
			m_sqlCmd.CommandText = 
				"select nvl(RegionName,' ') RegionName, nvl(RegionMark,' ') RegionMark, " +
				" nvl(SubTitle,' ') RegionSubTitle, nvl(Cooperater,' ') Cooperater "+
				" from mRegion "+
				" where NewsID='" + m_strNewsID +"' "+
				"    and MediaID='" + m_strMediaID +"' "+
				"    and RegionID='" + p_strRegionID2 +"' ";//複製先
			mDataReader = m_sqlCmd.ExecuteReader();
			if(mDataReader.Read())
			{
				// Columns come back as ' ' through nvl when null, and Trim turns them into empty
				// strings.
				m_strRegionName = ((string)mDataReader["RegionName"]).Trim();
				m_strRegionName_S = ((string)mDataReader["RegionMark"]).Trim();
				m_strRegionSubTitle = ((string)mDataReader["RegionSubTitle"]).Trim();
				m_strRegionCooperater = ((string)mDataReader["Cooperater"]).Trim();
			}
			mDataReader.Close();

			m_strEdiText = GetProfileString("SDIGIInfo", "EdiText");
			m_strEdiBatch = GetProfileString("SDIGIInfo", "EdiBatch");
			m_strEdiGazou = GetProfileString("SDIGIInfo", "EdiGazou");

			// SystemRoot replaces #ROOT# in the table paths and template paths below.
			m_strSystemRoot = GetProfileString("PELMERIOInfo", "SystemRoot");

			string strDatePath = GetProfileString( "TriggerNMTablePath", "DateNM" );

			// "#ROOT#" を置換（レート無し）
			strDatePath = strDatePath.Replace( "#ROOT#", m_strSystemRoot );

			// 日付のテーブルを読み込む
			m_arDateNM = LoadNMTable(strDatePath);

			string strPagePath = GetProfileString( "TriggerNMTablePath", "PageNM" );

			// "#ROOT#" を置換（レート無し）
			strPagePath = strPagePath.Replace( "#ROOT#", m_strSystemRoot );

			// 面数のテーブルを読み込む
			m_arPageNM = LoadNMTable(strPagePath);

			// Each trigger template path gets #ROOT# first, then #MEDIA#. This is why the mMedia
			// row is read at the top of this method.
			m_strTrgMarginSpread = GetProfileString("TriggerTemplatePath","SpreadMargin");
			m_strTrgMarginSpread = m_strTrgMarginSpread.Replace("#ROOT#",m_strSystemRoot);
			m_strTrgMarginSpread = m_strTrgMarginSpread.Replace("#MEDIA#",m_strMediaName);

			m_strTrgMarginRight = GetProfileString("TriggerTemplatePath","RightMargin");
			m_strTrgMarginRight = m_strTrgMarginRight.Replace("#ROOT#",m_strSystemRoot);
			m_strTrgMarginRight = m_strTrgMarginRight.Replace("#MEDIA#",m_strMediaName);

			m_strTrgMarginLeft = GetProfileString("TriggerTemplatePath", "LeftMargin");
			m_strTrgMarginLeft = m_strTrgMarginLeft.Replace("#ROOT#",m_strSystemRoot);
			m_strTrgMarginLeft = m_strTrgMarginLeft.Replace("#MEDIA#",m_strMediaName);

			m_strTrgBottomAdvert = GetProfileString("TriggerTemplatePath","BottomAdvert");
			m_strTrgBottomAdvert = m_strTrgBottomAdvert.Replace("#ROOT#",m_strSystemRoot);
			m_strTrgBottomAdvert = m_strTrgBottomAdvert.Replace("#MEDIA#",m_strMediaName);

			m_strTrgInnerAdvert = GetProfileString("TriggerTemplatePath","InnerAdvert");
			m_strTrgInnerAdvert = m_strTrgInnerAdvert.Replace("#ROOT#",m_strSystemRoot);
			m_strTrgInnerAdvert = m_strTrgInnerAdvert.Replace("#MEDIA#",m_strMediaName);

			m_strTrgGuideline = GetProfileString("TriggerTemplatePath","Guideline");
			m_strTrgGuideline = m_strTrgGuideline.Replace("#ROOT#",m_strSystemRoot);
			m_strTrgGuideline = m_strTrgGuideline.Replace("#MEDIA#",m_strMediaName);

			m_strBottomAdvertImageDir = GetProfileString("ImagePath","BottomAdvert");
			m_strBottomAdvertImageDir = m_strBottomAdvertImageDir.Replace("#EDIGAZOU#",m_strEdiGazou);
			m_strBottomAdvertImageDir = m_strBottomAdvertImageDir.Replace("#MEDIA#",m_strMediaName);

			m_strInnerAdvertImageDir = GetProfileString("ImagePath","InnerAdvert");
			m_strInnerAdvertImageDir = m_strInnerAdvertImageDir.Replace("#EDIGAZOU#",m_strEdiGazou);
			m_strInnerAdvertImageDir = m_strInnerAdvertImageDir.Replace("#MEDIA#",m_strMediaName);

			// Queue folder for the command entries written by BatchQueCommandText, with root and
			// media filled.
			m_strQueuePath = GetProfileString("BatchJobInfo","CommandQueuePath");
			m_strQueuePath = m_strQueuePath.Replace("#ROOT#", m_strSystemRoot);
			m_strQueuePath = m_strQueuePath.Replace("#MEDIA#",m_strMediaName);
		
			//元になる日付を和暦に変換
			System.Globalization.Calendar calendar = new JapaneseCalendar() ;
			CultureInfo jpnFormat = new CultureInfo("ja-JP") ;
			jpnFormat.DateTimeFormat.Calendar = calendar;
			// With the Japanese calendar set on a ja-JP culture, "ggg" yields the era name and
			// "yy" the year within the era. The year, month and day below use the current culture
			// and go through Common.ToWide, unlike the weekday.
			m_strJEra = Common.ToWide(p_dtNewsDate.ToString("ggg",jpnFormat));
			m_strJYear = Common.ToWide(p_dtNewsDate.ToString("yy",jpnFormat));
			m_strYear = Common.ToWide(p_dtNewsDate.ToString("yyyy"));
			m_strMonth = Common.ToWide(p_dtNewsDate.ToString("MM"));
			m_strDay = Common.ToWide(p_dtNewsDate.ToString("dd"));
			m_strWeekday = p_dtNewsDate.ToString("ddd");	//曜日は半角

			NMComparer mNMComparer = new NMComparer();

			// The search key is the month number without a leading zero followed by '='; March
			// gives "3=". BinarySearch works because LoadNMTable sorted the list with the same
			// comparer. A negative result means no entry, so the plain month is used.
			NMConv mNMConv = new NMConv(p_dtNewsDate.ToString("M="));
			int nArIndex = m_arDateNM.BinarySearch(mNMConv,mNMComparer);

			if(nArIndex >= 0)
				m_strNMMonth = ((NMConv)m_arDateNM[nArIndex]).m_strValue;
			else
				m_strNMMonth = m_strMonth;

			// Same lookup for the day of the month; the 5th gives "5=".
			mNMConv = new NMConv(p_dtNewsDate.ToString("d="));
			nArIndex = m_arDateNM.BinarySearch(mNMConv,mNMComparer);

			if(nArIndex >= 0)
				m_strNMDay = ((NMConv)m_arDateNM[nArIndex]).m_strValue;
			else
				m_strNMDay = m_strDay;

			// Document group command for the target media, target region name, month and day.
			// #GENRE# is filled for each page.
			m_strCreateDocumentGroupCommand = GetProfileString("SDIGICommand","CreateDocumentGroup");
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#MEDIA#",m_strMediaName);
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#REGION#",m_strRegionName);
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#MONTH#",m_strMonth);
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#DAY#",m_strDay);

			//コピー元(主画面)の日付と地方名を調べる
			DateTime dtNewsDate = Convert.ToDateTime(m_strNewsDate);
			string strEdiMonth = Common.ToWide(dtNewsDate.ToString("MM"));
			string strEdiDay = Common.ToWide(dtNewsDate.ToString("dd"));

			m_sqlCmd.CommandText = 
				"select nvl(RegionName,' ') from mRegion " +
				" where NewsID='" + m_strNewsID +"' "+
				"   and MediaID='" + m_strMediaID +"' "+
				"   and RegionID='" + p_strRegionID1 +"' ";//主画面
			// When the source region has no mRegion row, ExecuteScalar returns null and Trim
			// throws.
			string strRegionNameS = ((string)m_sqlCmd.ExecuteScalar()).Trim();
			
			// #SOURCE...# placeholders are replaced before the plain ones. #EDITION# is the
			// edition number without leading zeros via the "#" format, passed through
			// Common.ToWide; "03" becomes "3", and edition 0 gives an empty string.
			m_strCopyDocumentCommand = GetProfileString("SDIGICommand","DuplicateDocument");
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#SOURCEMEDIA#",m_strMediaName);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#SOURCEREGION#",strRegionNameS);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#SOURCEMONTH#",strEdiMonth);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#SOURCEDAY#",strEdiDay);
			
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#MEDIA#",m_strMediaName);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#REGION#",m_strRegionName);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#MONTH#",m_strMonth);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#DAY#",m_strDay);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#EDITION#",Common.ToWide(Convert.ToInt16(m_strEditionID).ToString("#")));

			// The load commands share the target media, region, month, day and edition. #GENRE#,
			// #PAGE# and #PROCESS# are left for BatchQueCommandText.
			m_strLoadGuidelineTriggerCommand = GetProfileString("SDIGICommand","LoadGuidelineTrigger");
			m_strLoadGuidelineTriggerCommand = m_strLoadGuidelineTriggerCommand.Replace("#MEDIA#",m_strMediaName);
			m_strLoadGuidelineTriggerCommand = m_strLoadGuidelineTriggerCommand.Replace("#REGION#",m_strRegionName);
			m_strLoadGuidelineTriggerCommand = m_strLoadGuidelineTriggerCommand.Replace("#MONTH#",m_strMonth);
			m_strLoadGuidelineTriggerCommand = m_strLoadGuidelineTriggerCommand.Replace("#DAY#",m_strDay);
			m_strLoadGuidelineTriggerCommand = m_strLoadGuidelineTriggerCommand.Replace("#EDITION#",Common.ToWide(Convert.ToInt16(m_strEditionID).ToString("#")));

			m_strLoadAdvertTriggerCommand = GetProfileString("SDIGICommand","LoadAdvertTrigger");
			m_strLoadAdvertTriggerCommand = m_strLoadAdvertTriggerCommand.Replace("#MEDIA#",m_strMediaName);
			m_strLoadAdvertTriggerCommand = m_strLoadAdvertTriggerCommand.Replace("#REGION#",m_strRegionName);
			m_strLoadAdvertTriggerCommand = m_strLoadAdvertTriggerCommand.Replace("#MONTH#",m_strMonth);
			m_strLoadAdvertTriggerCommand = m_strLoadAdvertTriggerCommand.Replace("#DAY#",m_strDay);
			m_strLoadAdvertTriggerCommand = m_strLoadAdvertTriggerCommand.Replace("#EDITION#",Common.ToWide(Convert.ToInt16(m_strEditionID).ToString("#")));

			m_strLoadMarginTriggerCommand = GetProfileString("SDIGICommand","LoadMarginTrigger");
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#MEDIA#",m_strMediaName);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#REGION#",m_strRegionName);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#MONTH#",m_strMonth);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#DAY#",m_strDay);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#EDITION#",Common.ToWide(Convert.ToInt16(m_strEditionID).ToString("#")));

			// Trigger save paths with #EDITXT# and the target media, region, month and day filled.
			// The per-page parts are added by the writers that use them.
			m_strSaveAdvertAutoTrg = GetProfileString("TriggerSavePath","AutoAdvert");
			m_strSaveAdvertAutoTrg = m_strSaveAdvertAutoTrg.Replace("#EDITXT#",m_strEdiText);
			m_strSaveAdvertAutoTrg = m_strSaveAdvertAutoTrg.Replace("#MEDIA#",m_strMediaName);
			m_strSaveAdvertAutoTrg = m_strSaveAdvertAutoTrg.Replace("#REGION#",m_strRegionName);
			m_strSaveAdvertAutoTrg = m_strSaveAdvertAutoTrg.Replace("#MONTH#",m_strMonth);
			m_strSaveAdvertAutoTrg = m_strSaveAdvertAutoTrg.Replace("#DAY#",m_strDay);

			m_strSaveAdvertManualTrg = GetProfileString("TriggerSavePath","ManualAdvert");
			m_strSaveAdvertManualTrg = m_strSaveAdvertManualTrg.Replace("#EDITXT#",m_strEdiText);
			m_strSaveAdvertManualTrg = m_strSaveAdvertManualTrg.Replace("#MEDIA#",m_strMediaName);
			m_strSaveAdvertManualTrg = m_strSaveAdvertManualTrg.Replace("#REGION#",m_strRegionName);
			m_strSaveAdvertManualTrg = m_strSaveAdvertManualTrg.Replace("#MONTH#",m_strMonth);
			m_strSaveAdvertManualTrg = m_strSaveAdvertManualTrg.Replace("#DAY#",m_strDay);

			m_strSaveGuidelineTrg = GetProfileString("TriggerSavePath","Guideline");
			m_strSaveGuidelineTrg = m_strSaveGuidelineTrg.Replace("#EDITXT#",m_strEdiText);
			m_strSaveGuidelineTrg = m_strSaveGuidelineTrg.Replace("#MEDIA#",m_strMediaName);
			m_strSaveGuidelineTrg = m_strSaveGuidelineTrg.Replace("#REGION#",m_strRegionName);
			m_strSaveGuidelineTrg = m_strSaveGuidelineTrg.Replace("#MONTH#",m_strMonth);
			m_strSaveGuidelineTrg = m_strSaveGuidelineTrg.Replace("#DAY#",m_strDay);

			// Batch save path base. BatchQueCommandText adds genre, page, process and a unique
			// suffix.
			m_strSaveBatchPath = GetProfileString("BatchSavePath","CreateBasis");
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#EDIBATCH#",m_strEdiBatch);
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#MEDIA#",m_strMediaName);
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#REGION#",m_strRegionName);
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#MONTH#",m_strMonth);
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#DAY#",m_strDay);

			m_sqlCmd.CommandText =
				"select ValueString from mSystemInfo " + 
				" where SectionName='BatchJobInfo' "+
				" and EntryName='CommandLine' "; 
			// Unlike GetProfileString, this read has no nvl or Trim, so the value is used exactly
			// as stored.
			m_strCommandLine = (string)m_sqlCmd.ExecuteScalar();

			// The series comes from the form list for this target, not from the tSchedule query
			// below, whose SeriesID column is not read.
			m_strSeriesID = p_strSeriesID;

			//複製先の、シリーズIDと号数と巻数
			m_sqlCmd.CommandText =
				"select nvl(SeriesID,' ') SeriesID, nvl(VolumeNumber,' ') VolumeNumber, nvl(IssueNumber,' ') IssueNumber " +
				" from tSchedule " +
				" where NewsID='" + m_strNewsID + "' "+
				"    and MediaID='" + m_strMediaID + "' "+
				"    and RegionID='" + p_strRegionID2 + "' "+
				"    and NewsDate='" + p_dtNewsDate.ToShortDateString() + "' "+
				"    and SectionID='" + m_strSectionID + "' "+
				"    and EditionID='" + m_strEditionID + "' ";

			// Finds the row InsertDuplicate just wrote. Here NewsDate is compared directly with
			// the short date string, unlike the to_char comparisons elsewhere.
			mDataReader = m_sqlCmd.ExecuteReader();
			if(mDataReader.Read())
			{
				m_strVolumeNumber = ((string)mDataReader["VolumeNumber"]).Trim();
				m_strIssueNumber = ((string)mDataReader["IssueNumber"]).Trim();
			}
			mDataReader.Close();
		}

		
		/// <summary>
		/// コマンドテキストを作成する。
		/// </summary>
		/// <param name="p_strRegionID"></param>
		/// <param name="p_strNewsDate"></param>
		/// <param name="p_strPageID"></param>
		private void CreateCommandText(string p_strRegionID, string p_strNewsDate,
			string p_strPageID,string p_strGenreID,
			string p_strStyleID,bool p_bSpread)
		{
			// Builds all output for one page. It looks up the genre names and optional margin
			// template, writes the margin trigger, and reads the page's bottom advert for the
			// guideline trigger. Then it writes the advert trigger and the batch and queue files.
			// Null genre columns come back as ' ' through nvl, and Trim turns them into empty
			// strings, which the blank checks below rely on.
			string strGenreNameS = "";
			string strGenreNameL = "";
			string strGenreMarginTrigger = "";

			//ジャンルIDからジャンル名を調べる
			string strSQL =
				"select nvl(GenreName,' ') GenreName, nvl(GenreFullName,' ') GenreFullName, " +
				" nvl(MarginTriggerPath,' ') MarginTriggerPath " +
				" from mGenre " +
				" where NewsID = '" + m_strNewsID + "' " +
				" and MediaID = '" + m_strMediaID + "' "+
				" and GenreID = '" + p_strGenreID + "' ";
			m_sqlCmd.CommandText = strSQL;
			OracleDataReader mDataReader = m_sqlCmd.ExecuteReader();
			if(mDataReader.Read())
			{
				strGenreNameS = ((string)mDataReader["GenreName"]).Trim();
				strGenreNameL = ((string)mDataReader["GenreFullName"]).Trim();
				strGenreMarginTrigger = ((string)mDataReader["MarginTriggerPath"]).Trim();
			}
			mDataReader.Close();

			// Convert.ToInt16 turns a zero-padded page ID such as "04" into 4 for the parity and
			// lookup steps.
			int nPageID = Convert.ToInt16(p_strPageID);

			//処理対象のページ(PageID)のジャンルIDから、マージン情報を取得する
			//見開き：SDPBC_Spread.TRG
			//偶数　：SDPBC_R.TRG           
			//奇数　：SDPBC_L.TRG           
			
			string strTrgMargin;
			// Template choice: a non-blank genre MarginTriggerPath wins, with #ROOT# replaced;
			// otherwise the spread template is used, otherwise the right or left template by
			// parity. For example, page 4 as a single page uses the right template and page 5 the
			// left one.
			if(strGenreMarginTrigger.Trim() != "")
			{
				strTrgMargin = strGenreMarginTrigger.Trim();
				strTrgMargin = strTrgMargin.Replace("#ROOT#",m_strSystemRoot);
			}
			else if(p_bSpread)
			{
				strTrgMargin = m_strTrgMarginSpread;
			}
			else
			{
				if(nPageID%2 == 0)
					strTrgMargin = m_strTrgMarginRight;
				else
					strTrgMargin = m_strTrgMarginLeft;
			}
			
			//保存パス
			string strSavePath = GetProfileString("TriggerSavePath","Margin");
			// The margin save path is read fresh from mSystemInfo for each page. #GENRE# gets the
			// short genre name and #PROCESS# the current row's ProcessID.
			strSavePath = strSavePath.Replace("#EDITXT#",m_strEdiText);
			strSavePath = strSavePath.Replace("#MEDIA#",m_strMediaName);
			strSavePath = strSavePath.Replace("#REGION#",m_strRegionName);
			strSavePath = strSavePath.Replace("#MONTH#",m_strMonth);
			strSavePath = strSavePath.Replace("#DAY#",m_strDay);
			strSavePath = strSavePath.Replace("#GENRE#",strGenreNameS);
			strSavePath = strSavePath.Replace("#PROCESS#",m_strProcessID);
					
			//マージン情報を保存
			CreateMarginTrigger(strSavePath,strTrgMargin,strGenreNameS,strGenreNameL,
				nPageID,p_bSpread);

			//版下広告情報を取得する
			string strBottomAdvertFile = "";
			int nLocateLeft = 0;
			int nLocateTop = 0;
			int nLocateWidth = 0;
			int nFrameTop = 0;
			int nLocateHeight = 0;
			int nStages = 0;
			strSQL =
				"select nvl(t1.FileName,' ') FileName, nvl(t2.LocateTop,0)LocateTop, " +
				" nvl(t2.FrameTop,0)FrameTop, nvl(t2.FrameHeight,0)FrameHeight, " +
				" nvl(t2.Stages,0)Stages " +
				" from tAdvert t1 " + 
				" left join mAdvertLocation t2 " +
				" on t1.NewsID = t2.NewsID " +
				" and t1.MediaID = t2.MediaID " +
				" and t1.AdvertType = t2.AdvertType " +
				" and t1.LocateID = t2.LocateID " +
				" where t1.NewsID = '" + m_strNewsID + "' " +
				" and t1.MediaID = '" + m_strMediaID + "' "+
				" and t1.RegionID = '" + m_strRegionID + "' "+
				" and to_char(t1.NewsDate,'yyyy/mm/dd') = '" + m_strNewsDate + "' "+
				" and t1.SectionID = '" + m_strSectionID + "' "+
				" and t1.EditionID = '" + m_strEditionID + "' "+
				" and t1.PageID = '" + p_strPageID + "' "+
				" and t1.AdvertType = '" + Constants.IDS_ADVERTTYPE_BOTTOM + "' ";
			// Only the first bottom advert row of the source page is read. FrameTop and
			// FrameHeight feed the guideline frame, and LocateTop positions the advert itself. A
			// missing location row gives zeros through nvl, and a missing advert leaves the file
			// name empty.
			m_sqlCmd.CommandText = strSQL;
			mDataReader = m_sqlCmd.ExecuteReader();
			if(mDataReader.Read() == true)
			{
				strBottomAdvertFile = ((string)mDataReader["FileName"]).Trim();
				nLocateTop = Convert.ToInt32(mDataReader["LocateTop"]);
				nFrameTop = Convert.ToInt32(mDataReader["FrameTop"]);
				nLocateHeight = Convert.ToInt32(mDataReader["FrameHeight"]);
				nStages = Convert.ToInt16(mDataReader["Stages"]);
			}
			mDataReader.Close();

			// The guideline's width and left come from the spread or blanket layout of the media,
			// picked by the same spread flag as the margin template.
			if(p_bSpread)
			{
				nLocateWidth = m_nSpreadWidth;
				nLocateLeft = m_nSpreadLeftOffset;
			}
			else
			{
				nLocateWidth = m_nBlanketWidth;
				nLocateLeft = m_nLeftOffset;
			}
			
			//下段広告がある＆フル出稿でない場合は、ガイドトリガを作る
			if(strBottomAdvertFile != "" &&
				nStages != m_nStageCount)
			{
				// BatchQueCommandText repeats this same test to decide whether to add the
				// load-guideline command, so the two conditions must change together.
				CreateGuidelineTrigger(strGenreNameS,nLocateLeft,nFrameTop,nLocateWidth,nLocateHeight);
			}
			
			//入稿広告情報を作成する
			int nRet = CreateAdvertTrigger(p_strPageID,strBottomAdvertFile,strGenreNameS,
				nLocateTop,p_strStyleID,p_bSpread);

			//バッチ情報を作る
			BatchQueCommandText(p_strRegionID,p_strNewsDate,p_strStyleID,p_strGenreID,
				p_strPageID,strGenreNameS,strBottomAdvertFile,nStages);
		}
		
		/// <summary>
		/// マージン情報を作成する
		/// </summary>
		/// <param name="p_strSavePath"></param>
		/// <param name="p_strTemplate"></param>
		/// <param name="p_strGenreNameS"></param>
		/// <param name="p_strGenreNameL"></param>
		/// <param name="p_nPageID"></param>
		/// <param name="p_bSpread"></param>
		private void CreateMarginTrigger(string p_strSavePath,string p_strTemplate,
			string p_strGenreNameS,string p_strGenreNameL,int p_nPageID,bool p_bSpread)
		{
			// Fills the margin template line by line into a temp file, then copies it over the
			// save path. %PAGE% and %PAGERIGHT% both get this page's entry, and %PAGELEFT% gets
			// the next page's entry on spreads only. #GENRE# and #FULLNAME# both get the full
			// genre name.
			NMComparer mNMComparer = new NMComparer();

			// The key is the page number followed by '=', for example "4=". The search result is
			// used as an index without a check, so m_arPageNM needs an entry for every page
			// handled, and for page+1 on spreads.
			NMConv mNMConv = new NMConv(p_nPageID.ToString("0") + "=");
			int nArIndex = m_arPageNM.BinarySearch(mNMConv,mNMComparer);
			string strPageNM = ((NMConv)m_arPageNM[nArIndex]).m_strValue;
			// #PAGE# gets a two-digit page number passed through Common.ToWide; 4 becomes "04".
			string strPage = Common.ToWide(p_nPageID.ToString("00"));

			string strPageRight = "";
			if(p_bSpread)
			{
				mNMConv = new NMConv((p_nPageID+1).ToString("0") + "=");
				nArIndex = m_arPageNM.BinarySearch(mNMConv,mNMComparer);
				strPageRight = ((NMConv)m_arPageNM[nArIndex]).m_strValue;
			}
			

			// Templates and outputs are read and written as Shift_JIS. The temp file from
			// GetTempFileName already exists and is overwritten because append is false.
			TextReader mTextReader = new StreamReader(p_strTemplate, Encoding.GetEncoding("Shift_JIS"));
			string strTempFile = System.IO.Path.GetTempFileName();
			TextWriter mTextWriter = new StreamWriter(strTempFile, false, Encoding.GetEncoding("Shift_JIS"));
			
			string strBuffer;
			while((strBuffer = mTextReader.ReadLine()) != null)
			{
				strBuffer = strBuffer.Replace("#MEDIA#",m_strMediaName);
				strBuffer = strBuffer.Replace("#REGION#",m_strRegionName);
				strBuffer = strBuffer.Replace("#MONTH#",m_strMonth);
				strBuffer = strBuffer.Replace("#DAY#",m_strDay);
				strBuffer = strBuffer.Replace("#GENRE#",p_strGenreNameL);
				strBuffer = strBuffer.Replace("#FULLNAME#",p_strGenreNameL);
				
				strBuffer = strBuffer.Replace("#YEAR#",m_strYear);
				strBuffer = strBuffer.Replace("#JERA#",m_strJEra);
				strBuffer = strBuffer.Replace("#JYEAR#",m_strJYear);
				strBuffer = strBuffer.Replace("#PAGE#",strPage);
				strBuffer = strBuffer.Replace("#WEEKDAY#",m_strWeekday);
				strBuffer = strBuffer.Replace("%MONTH%",m_strNMMonth);
				strBuffer = strBuffer.Replace("%DAY%",m_strNMDay);

				//%PAGE%という置換文字は、紙面名用に使う。
				//%PAGERIGHT%という置換文字は、ノンブル用に使う
				strBuffer = strBuffer.Replace("%PAGE%",strPageNM);
				strBuffer = strBuffer.Replace("%PAGERIGHT%",strPageNM);
				// Without a spread, %PAGELEFT% is left in the output unreplaced.
				if(p_bSpread)
					strBuffer = strBuffer.Replace("%PAGELEFT%",strPageRight);


				// These region, volume, issue and series values all belong to the current target,
				// as set in GetPathInformation for this loop pass.
				strBuffer = strBuffer.Replace("#REGIONMARK#",m_strRegionName_S);
				strBuffer = strBuffer.Replace("#VOL#",m_strVolumeNumber);
				strBuffer = strBuffer.Replace("#NO#",m_strIssueNumber);
				strBuffer = strBuffer.Replace("#SUBTITLE#",m_strRegionSubTitle);
				strBuffer = strBuffer.Replace("#REGIONNAME#",m_strRegionName);
				strBuffer = strBuffer.Replace("#COOPERATE#",m_strRegionCooperater);
				strBuffer = strBuffer.Replace("#SERIAL#",m_strSeriesID);

				mTextWriter.WriteLine(strBuffer);
			}
			mTextWriter.Close();
			mTextReader.Close();

			// The finished temp file is copied over any earlier trigger at the save path and then
			// removed; the target folder is created first when missing.
			string strSavePathDir = Path.GetDirectoryName(p_strSavePath);
			if(Directory.Exists(strSavePathDir) == false)
				Directory.CreateDirectory(strSavePathDir);
			File.Copy(strTempFile, p_strSavePath, true);
			File.Delete(strTempFile);
		}

		
		/// <summary>
		/// ガイドトリガを作る
		/// </summary>
		/// <param name="p_strGenreNameS"></param>
		/// <param name="p_nLocateLeft"></param>
		/// <param name="p_nLocateTop"></param>
		/// <param name="p_nLocateHeight"></param>
		private void CreateGuidelineTrigger(string p_strGenreNameS,int p_nLocateLeft,
			int p_nLocateTop,int p_nLocateWidth,int p_nLocateHeight)
		{
			// Writes the guideline template with the bottom advert frame. Stored integers are
			// divided by 100 and printed with two decimals, so 12345 becomes 123.45. The save path
			// takes the short genre name and the current ProcessID.
			string strTempFile = System.IO.Path.GetTempFileName();
			TextWriter mTextWriter = new StreamWriter(strTempFile, false, Encoding.GetEncoding("Shift_JIS"));
			
			TextReader mTextReader = new StreamReader(m_strTrgGuideline, Encoding.GetEncoding("Shift_JIS"));
			string strBuffer;
			while((strBuffer = mTextReader.ReadLine()) != null)
			{
				strBuffer = strBuffer.Replace("#MEDIA#",m_strMediaName);
				strBuffer = strBuffer.Replace("#REGION#",m_strRegionName);
				strBuffer = strBuffer.Replace("#MONTH#",m_strMonth);
				strBuffer = strBuffer.Replace("#DAY#",m_strDay);
				strBuffer = strBuffer.Replace("#GENRE#",p_strGenreNameS);
				strBuffer = strBuffer.Replace("#LEFT#",((double)p_nLocateLeft/100).ToString("0.00"));
				strBuffer = strBuffer.Replace("#TOP#",((double)p_nLocateTop/100).ToString("0.00"));
				strBuffer = strBuffer.Replace("#WIDTH#",((double)p_nLocateWidth/100).ToString("0.00"));
				strBuffer = strBuffer.Replace("#HEIGHT#",((double)p_nLocateHeight/100).ToString("0.00"));

				mTextWriter.WriteLine(strBuffer);
			}
			mTextWriter.Close();
			mTextReader.Close();

			string strSavePath = m_strSaveGuidelineTrg;
			strSavePath = strSavePath.Replace("#GENRE#",p_strGenreNameS);
			strSavePath = strSavePath.Replace("#PROCESS#",m_strProcessID);

			string strSavePathDir = Path.GetDirectoryName(strSavePath);
			if(Directory.Exists(strSavePathDir) == false)
				Directory.CreateDirectory(strSavePathDir);
			File.Copy(strTempFile, strSavePath, true);
			File.Delete(strTempFile);
		}


		/// <summary>
		/// 版下広告情報、インナー広告情報によるトリガを作成する
		/// </summary>
		/// <param name="p_strPageID"></param>
		/// <param name="p_strBottomAdvertFile"></param>
		/// <param name="p_strGenreNameS"></param>
		/// <param name="p_nLocateTop"></param>
		/// <param name="p_strStyleID"></param>
		/// <param name="p_bSpread"></param>
		/// <returns></returns>
		private int CreateAdvertTrigger(string p_strPageID, string p_strBottomAdvertFile,string p_strGenreNameS, int p_nLocateTop,
			string p_strStyleID,bool p_bSpread)
		{
			// Collects every advert block for the page into one temp file: the page's bottom
			// advert; for style B, also the next page's bottom advert; then one template copy per
			// inner advert row of the page and, on spreads, of the next page. All queries read the
			// source region and posted date. #PAGE# always gets this page's ID, even in the
			// next-page blocks.
			string strTempFile = System.IO.Path.GetTempFileName();
			TextWriter mTextWriter = new StreamWriter(strTempFile, false, Encoding.GetEncoding("Shift_JIS"));

			//----------------------------------------
			// 下段広告
			//----------------------------------------

			//前ページがBスプレッド：後ページ出力
			TextReader mTextReader;
			string strBuffer;
			int nRecordCount = 0;
			int nLocateLeft;
			
			// Left position of the page's own bottom advert: style B uses SpreadRightOffset,
			// styles A and C use SpreadOriginX, and all other styles use BlanketOriginX.
			if(p_strStyleID == Constants.IDN_STYLECODE_SPREAD_B)
				nLocateLeft = m_nSpreadRightOffset;
			else if(p_strStyleID == Constants.IDN_STYLECODE_SPREAD_A ||
				p_strStyleID == Constants.IDN_STYLECODE_SPREAD_C)
				nLocateLeft = m_nSpreadOriginX;
			else
				nLocateLeft = m_nBlanketOriginX;

			
			if(p_strBottomAdvertFile != "")
			{
				mTextReader = new StreamReader(m_strTrgBottomAdvert, Encoding.GetEncoding("Shift_JIS"));
				while((strBuffer = mTextReader.ReadLine()) != null)
				{
					strBuffer = strBuffer.Replace("#MEDIA#",m_strMediaName);
					strBuffer = strBuffer.Replace("#REGION#",m_strRegionName);
					strBuffer = strBuffer.Replace("#MONTH#",m_strMonth);
					strBuffer = strBuffer.Replace("#DAY#",m_strDay);
					strBuffer = strBuffer.Replace("#GENRE#",p_strGenreNameS);
					strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide(p_strPageID));
					strBuffer = strBuffer.Replace("#FILENAME#",p_strBottomAdvertFile);
					strBuffer = strBuffer.Replace("#LEFT#",((double)nLocateLeft/100).ToString("0.00"));
					strBuffer = strBuffer.Replace("#TOP#",((double)p_nLocateTop/100).ToString("0.00"));

					mTextWriter.WriteLine(strBuffer);
					nRecordCount++;
				}
				mTextReader.Close();
			}
		
			//Bスプレッドの場合は、後ページに下段広告（版下広告）が無いとNG
			if(p_strStyleID == Constants.IDN_STYLECODE_SPREAD_B)
			{

				string strBottomAdvertFile2 = "";
				string strSQL =
					"select nvl(t1.FileName,' ') FileName, nvl(t2.LocateTop,0)LocateTop " +
					" from tAdvert t1 " + 
					" left join mAdvertLocation t2 " +
					" on t1.NewsID = t2.NewsID " +
					" and t1.MediaID = t2.MediaID " +
					" and t1.AdvertType = t2.AdvertType " +
					" and t1.LocateID = t2.LocateID " +
					" where t1.NewsID = '" + m_strNewsID + "' " +
					" and t1.MediaID = '" + m_strMediaID + "' "+
					" and t1.RegionID = '" + m_strRegionID + "' "+
					" and to_char(t1.NewsDate,'yyyy/mm/dd') = '" + m_strNewsDate + "' "+
					" and t1.SectionID = '" + m_strSectionID + "' "+
					" and t1.EditionID = '" + m_strEditionID + "' "+
					" and t1.PageID = '" + (Convert.ToInt16(p_strPageID)+1).ToString("00") + "' "+
					" and t1.AdvertType = '" + Constants.IDS_ADVERTTYPE_BOTTOM + "' ";
				// The next page ID is this page plus one in two digits, so "07" gives "08". Its
				// bottom advert is placed at SpreadOriginX with its own LocateTop.
				m_sqlCmd.CommandText = strSQL;
				OracleDataReader mDataReader = m_sqlCmd.ExecuteReader();
				int nLocateTop = 0;
				if(mDataReader.Read() == true)
				{
					strBottomAdvertFile2 = ((string)mDataReader["FileName"]).Trim();
					nLocateTop = Convert.ToInt32(mDataReader["LocateTop"]);

				}
				mDataReader.Close();

				if(strBottomAdvertFile2.Trim() != "")
				{
					mTextReader = new StreamReader(m_strTrgBottomAdvert, Encoding.GetEncoding("Shift_JIS"));
					while((strBuffer = mTextReader.ReadLine()) != null)
					{
						strBuffer = strBuffer.Replace("#MEDIA#",m_strMediaName);
						strBuffer = strBuffer.Replace("#REGION#",m_strRegionName);
						strBuffer = strBuffer.Replace("#MONTH#",m_strMonth);
						strBuffer = strBuffer.Replace("#DAY#",m_strDay);
						strBuffer = strBuffer.Replace("#GENRE#",p_strGenreNameS);
						strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide(p_strPageID));
						strBuffer = strBuffer.Replace("#FILENAME#",strBottomAdvertFile2);
						strBuffer = strBuffer.Replace("#LEFT#",((double)m_nSpreadOriginX/100).ToString("0.00"));
						strBuffer = strBuffer.Replace("#TOP#",((double)nLocateTop/100).ToString("0.00"));
						
						mTextWriter.WriteLine(strBuffer);
						nRecordCount++;
					}
					mTextReader.Close();
				}
			}

			//----------------------------------------
			// インナー広告
			//----------------------------------------

			//tAdvertより、インナー広告のファイル名と、座標を取得する
			string strSQL2 =
				"select nvl(t1.FileName,' ') FileName, nvl(t2.LocateLeft,0)LocateLeft, nvl(t2.LocateTop,0)LocateTop " +
				" from tAdvert t1 " + 
				" left join mAdvertLocation t2 " +
				" on t1.NewsID = t2.NewsID " +
				" and t1.MediaID = t2.MediaID " +
				" and t1.AdvertType = t2.AdvertType " +
				" and t1.LocateID = t2.LocateID " +
				" where t1.NewsID = '" + m_strNewsID + "' " +
				" and t1.MediaID = '" + m_strMediaID + "' "+
				" and t1.RegionID = '" + m_strRegionID + "' "+
				" and to_char(t1.NewsDate,'yyyy/mm/dd') = '" + m_strNewsDate + "' "+
				" and t1.SectionID = '" + m_strSectionID + "' "+
				" and t1.EditionID = '" + m_strEditionID + "' "+
				" and t1.PageID = '" + p_strPageID + "' "+
				" and t1.AdvertType = '" + Constants.IDS_ADVERTTYPE_INNER + "' ";
																																							
			// Each inner advert row appends a full copy of the inner template with that row's file
			// name and position, so three rows give three blocks.
			m_sqlCmd.CommandText = strSQL2;
			OracleDataReader mDataReader2 = m_sqlCmd.ExecuteReader();
			while(mDataReader2.Read() == true)
			{
				mTextReader = new StreamReader(m_strTrgInnerAdvert, Encoding.GetEncoding("Shift_JIS"));
				while((strBuffer = mTextReader.ReadLine()) != null)
				{
					strBuffer = strBuffer.Replace("#MEDIA#",m_strMediaName);
					strBuffer = strBuffer.Replace("#REGION#",m_strRegionName);
					strBuffer = strBuffer.Replace("#MONTH#",m_strMonth);
					strBuffer = strBuffer.Replace("#DAY#",m_strDay);
					strBuffer = strBuffer.Replace("#GENRE#",p_strGenreNameS);
					strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide(p_strPageID));
					strBuffer = strBuffer.Replace("#FILENAME#",((string)mDataReader2["FileName"]).Trim());
					strBuffer = strBuffer.Replace("#LEFT#",((double)Convert.ToInt32(mDataReader2["LocateLeft"])/100).ToString("0.00"));
					strBuffer = strBuffer.Replace("#TOP#",((double)Convert.ToInt32(mDataReader2["LocateTop"])/100).ToString("0.00"));
					
					mTextWriter.WriteLine(strBuffer);
					nRecordCount++;
				}
				mTextReader.Close();
			}
			mDataReader2.Close();

			//見開きの場合：後ページのインナー広告も登録
			if(p_bSpread)
			{
				strSQL2 =
					"select nvl(t1.FileName,' ') FileName, nvl(t2.LocateLeft,0)LocateLeft, nvl(t2.LocateTop,0)LocateTop " +
					" from tAdvert t1 " + 
					" left join mAdvertLocation t2 " +
					" on t1.NewsID = t2.NewsID " +
					" and t1.MediaID = t2.MediaID " +
					" and t1.AdvertType = t2.AdvertType " +
					" and t1.LocateID = t2.LocateID " +
					" where t1.NewsID = '" + m_strNewsID + "' " +
					" and t1.MediaID = '" + m_strMediaID + "' "+
					" and t1.RegionID = '" + m_strRegionID + "' "+
					" and to_char(t1.NewsDate,'yyyy/mm/dd') = '" + m_strNewsDate + "' "+
					" and t1.SectionID = '" + m_strSectionID + "' "+
					" and t1.EditionID = '" + m_strEditionID + "' "+
					" and t1.PageID = '" + (Convert.ToInt16(p_strPageID)+1).ToString("00") + "' "+
					" and t1.AdvertType = '" + Constants.IDS_ADVERTTYPE_INNER + "' ";
				// Same inner advert pass for the following page, done for every spread style.
				m_sqlCmd.CommandText = strSQL2;
				mDataReader2 = m_sqlCmd.ExecuteReader();
				while(mDataReader2.Read() == true)
				{
					mTextReader = new StreamReader(m_strTrgInnerAdvert, Encoding.GetEncoding("Shift_JIS"));
					while((strBuffer = mTextReader.ReadLine()) != null)
					{
						strBuffer = strBuffer.Replace("#MEDIA#",m_strMediaName);
						strBuffer = strBuffer.Replace("#REGION#",m_strRegionName);
						strBuffer = strBuffer.Replace("#MONTH#",m_strMonth);
						strBuffer = strBuffer.Replace("#DAY#",m_strDay);
						strBuffer = strBuffer.Replace("#GENRE#",p_strGenreNameS);
						strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide(p_strPageID));
						strBuffer = strBuffer.Replace("#FILENAME#",((string)mDataReader2["FileName"]).Trim());
						strBuffer = strBuffer.Replace("#LEFT#",((double)Convert.ToInt32(mDataReader2["LocateLeft"])/100).ToString("0.00"));
						strBuffer = strBuffer.Replace("#TOP#",((double)Convert.ToInt32(mDataReader2["LocateTop"])/100).ToString("0.00"));
						
						mTextWriter.WriteLine(strBuffer);
						nRecordCount++;
					}
					mTextReader.Close();
				}
				mDataReader2.Close();
			}

			mTextWriter.Close();

			//ファイルが作成された場合は、入稿広告の保存処理を行う
			if(nRecordCount > 0)
			{
				// nRecordCount counts written template lines, so the file is saved only when some
				// template produced output; otherwise the temp file is just deleted. The manual
				// advert path already has media, region, month and day filled, so only #GENRE#
				// changes here.
				string strSavePath = m_strSaveAdvertManualTrg;
				strSavePath = strSavePath.Replace("#MEDIA#",m_strMediaName);
				strSavePath = strSavePath.Replace("#REGION#",m_strRegionName);
				strSavePath = strSavePath.Replace("#MONTH#",m_strMonth);
				strSavePath = strSavePath.Replace("#DAY#",m_strDay);
				strSavePath = strSavePath.Replace("#GENRE#",p_strGenreNameS);

				//保存先のフォルダがなければ作成する
				string strSavePathDir = Path.GetDirectoryName(strSavePath);
				if(Directory.Exists(strSavePathDir) == false)
					Directory.CreateDirectory(strSavePathDir);

				File.Copy(strTempFile, strSavePath, true);
			}
			
			File.Delete(strTempFile);

			// The return value is always 0.
			return 0;
		}

		/// <summary>
		/// バッチコマンド作成、保存
		/// </summary>
		/// <param name="p_strRegionID"></param>
		/// <param name="p_strNewsDate"></param>
		/// <param name="p_strStyleID"></param>
		/// <param name="p_strGenreID"></param>
		/// <param name="p_strPageID"></param>
		/// <param name="strGenreNameS"></param>
		/// <param name="strBottomAdvertFile"></param>
		/// <param name="nStages"></param>
		private void BatchQueCommandText(string p_strRegionID, string p_strNewsDate,
			string p_strStyleID,string p_strGenreID,
			string p_strPageID,string strGenreNameS,string strBottomAdvertFile,int nStages)
		{
			// Writes the batch file of commands for one page, saves it under a unique name, then
			// drops a queue entry that runs it. The batch holds the document group command, the
			// copy command, the load-guideline command under the same test CreateCommandText used,
			// and the load-margin command, in that order.
			int nPageID = Convert.ToInt16(p_strPageID);

			//-------------------------------------
			// バッチファイルの作成
			//-------------------------------------
			string strTempFile = System.IO.Path.GetTempFileName();
			TextWriter mTextWriter = new StreamWriter(strTempFile, false, Encoding.GetEncoding("Shift_JIS"));
			
			mTextWriter.WriteLine(m_strCreateDocumentGroupCommand.Replace("#GENRE#",strGenreNameS));

			string strBuffer = m_strCopyDocumentCommand;
			// In the copy command, #SOURCEGENRE# gets the page ID, and #PAGE# gets "0" plus the
			// page ID passed through Common.ToWide, so "05" becomes "005".
			strBuffer = strBuffer.Replace("#SOURCEGENRE#",Common.ToWide(p_strPageID));
			strBuffer = strBuffer.Replace("#GENRE#",strGenreNameS);
			strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
			strBuffer = strBuffer.Replace("#PROCESS#",m_strProcessID);
			mTextWriter.WriteLine(strBuffer);

			if(strBottomAdvertFile != "" &&
				nStages != m_nStageCount)
			{
				strBuffer = m_strLoadGuidelineTriggerCommand;
				strBuffer = strBuffer.Replace("#GENRE#",strGenreNameS);
				strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
				strBuffer = strBuffer.Replace("#PROCESS#",m_strProcessID);
				mTextWriter.WriteLine(strBuffer);
			}
			
			strBuffer = m_strLoadMarginTriggerCommand;
			strBuffer = strBuffer.Replace("#GENRE#",strGenreNameS);
			strBuffer = strBuffer.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
			strBuffer = strBuffer.Replace("#PROCESS#",m_strProcessID);
			mTextWriter.WriteLine(strBuffer);

			mTextWriter.Close();

			//-------------------------------------
			// 上記の保存処理
			//-------------------------------------
			string strSavePath = m_strSaveBatchPath;
			strSavePath = strSavePath.Replace("#GENRE#",strGenreNameS);
			strSavePath = strSavePath.Replace("#PAGE#",Common.ToWide(p_strPageID));
			strSavePath = strSavePath.Replace("#PROCESS#",m_strProcessID);
			// A suffix from the temp file name keeps batch files for the same page apart. For
			// example, "...\Page.bat" with temp file "tmp1A.tmp" becomes "...\Page(tmp1A).bat".
			strSavePath = Path.ChangeExtension(strSavePath, null) + "(" + Path.GetFileNameWithoutExtension(strTempFile) + ")" + Path.GetExtension(strSavePath);

			string strSavePathDir = Path.GetDirectoryName(strSavePath);
			if(Directory.Exists(strSavePathDir) == false)
				Directory.CreateDirectory(strSavePathDir);
							
			File.Copy(strTempFile, strSavePath, true);
			File.Delete(strTempFile);

			//------------------------------------------
			// コマンド実行キューの作成/保存
			//------------------------------------------
			string strCommand = m_strCommandLine;
			// The queue entry runs m_strCommandLine with #BATCHFILE# set to the batch file name
			// without its folder.
			strCommand = strCommand.Replace("#BATCHFILE#",Path.GetFileName(strSavePath));

			strTempFile = System.IO.Path.GetTempFileName();
			mTextWriter = new StreamWriter(strTempFile, false, Encoding.GetEncoding("Shift_JIS"));
			// The queue entry is INI-style text. [CommandInfo] holds Type and Run, and
			// [PELMERIOIndex] holds the page key, using the target region and date passed in.
			mTextWriter.WriteLine("[CommandInfo]");
			mTextWriter.WriteLine("Type=3");
			mTextWriter.WriteLine("Run=" + strCommand);
			mTextWriter.WriteLine("[PELMERIOIndex]");
			mTextWriter.WriteLine("NewsID=" + m_strNewsID);
			mTextWriter.WriteLine("MediaID=" + m_strMediaID);
			mTextWriter.WriteLine("RegionID=" + p_strRegionID);
			mTextWriter.WriteLine("NewsDate=" + p_strNewsDate);
			mTextWriter.WriteLine("SectionID=" + m_strSectionID);
			mTextWriter.WriteLine("EditionID=" + m_strEditionID);
			mTextWriter.WriteLine("PageID=" + p_strPageID);
			mTextWriter.Close();

			// The entry keeps the temp file's own name inside the queue folder, and the temp copy
			// is removed afterwards.
			string strDestPath = m_strQueuePath + "\\" + Path.GetFileName(strTempFile);
			File.Copy(strTempFile,strDestPath,true);
			File.Delete(strTempFile);
		}


		/// <summary>
		/// プロファイル文字の取得
		/// </summary>
		/// <param name="p_strSection">セクション名</param>
		/// <param name="p_strEntry">エントリー名</param>
		/// <returns>エントリーの内容</returns>
		private string GetProfileString(string p_strSection, string p_strEntry)
		{
			// Reads one ValueString from mSystemInfo by section and entry. nvl turns a null value
			// into ' ' and Trim turns that into an empty string, while a missing row makes
			// ExecuteScalar return null and Trim throw.
			m_sqlCmd.CommandText =
				" select nvl(ValueString,' ') " +
				" from mSystemInfo" +
				" where SectionName ='" + p_strSection + "' " +
				" and EntryName = '" + p_strEntry + "' ";
		
			return((string)m_sqlCmd.ExecuteScalar()).Trim();
		}

		/// <summary>
		/// NM変換テーブルを読む
		/// </summary>
		/// <param name="p_strTable"></param>
		/// <returns></returns>
		private ArrayList LoadNMTable(string p_strTable)
		{
			// Reads a Shift_JIS text table, skipping blank lines and lines whose first character
			// is '#'; a '#' after leading spaces does not count. Each remaining line becomes an
			// NMConv, and the list is sorted with NMComparer so callers can BinarySearch it with
			// the same comparer.
			ArrayList arNMList = new ArrayList();

			string strBuffer;
			TextReader mTextReader = new StreamReader(p_strTable, Encoding.GetEncoding("Shift_JIS"));
			while( (strBuffer = mTextReader.ReadLine()) != null )
			{
				if(strBuffer.Trim() != "" && strBuffer[0] != '#')
				{
					NMConv mNMConv = new NMConv(strBuffer);
					arNMList.Add(mNMConv);
				}
			}
			mTextReader.Close();

			NMComparer mNMComparer = new NMComparer();
			arNMList.Sort(mNMComparer);

			return arNMList;
		}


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
