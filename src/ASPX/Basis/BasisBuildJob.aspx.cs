//****************************************************************************
// 台紙自動生成キュー作成モジュール
// ***************************************************************************
namespace PELMERIO.ASPX.Basis
{
	using System;
	using System.Data.OracleClient;
	using System.Collections;
	using System.IO;
	using System.Text;
	using System.Globalization;

	/// <summary>
	/// Page that runs the whole job in Page_Load for one request. It loads layout and path settings
	/// for the media, then handles each page listed in the comma-separated form fields. For each
	/// page it writes a margin trigger, an optional guideline trigger and an image folder.
	/// Depending on the mode and build flag, it also writes a command batch and a queue file, then
	/// marks the page row in tPages. All queries share one connection, command and reader, so each
	/// query must close its reader before the next one runs.
	/// </summary>
	public class BasisBuildJob : System.Web.UI.Page
	{
		/// <summary>
		/// Shared by every query in the page. Each method clears Parameters and sets CommandText
		/// before executing, and every reader is closed before the next ExecuteReader because the
		/// same command and connection are reused.
		/// </summary>
		private OracleConnection m_sqlConn;
		private OracleCommand m_sqlCmd;
		private OracleDataReader m_sqlDR;

		/// <summary>
		/// Raw request values, kept as strings and passed unchanged as Oracle parameters and into
		/// the queue file; the W-prefixed copies below are full-width text for path and command
		/// templates.
		/// </summary>
		private string m_strNewsID;
		private string m_strMediaID;
		private string m_strNewsDate;
		private string m_strSectionID;
		private string m_strEditionID;
		private string m_strWSectionID;
		private string m_strWEditionID;

		//媒体名称
		private string m_strMediaName;
		//処理数
		private int m_nProcessCount;
		/// <summary>
		/// m_dtEditDate is the parsed NewsDate from the request; m_dtNewsDate is one day later and
		/// feeds every date placeholder in the trigger templates, while paths and commands use the
		/// edit date.
		/// </summary>
		private DateTime m_dtEditDate;
		private DateTime m_dtNewsDate;
		/// <summary>
		/// Number of pages in the issue; 0 when PageCount is empty, which means no page is ever
		/// treated as the tail page.
		/// </summary>
		private int m_nPageCount;

		/// <summary>
		/// Media-level template paths from mMedia, used only when the genre row in mGenre leaves
		/// the matching path blank.
		/// </summary>
		private string m_strBasisPathRight;
		private string m_strBasisPathLeft;
		private string m_strBasisPathSpreadA;
		private string m_strBasisPathSpreadB;
		private string m_strBasisPathSpreadC;
		private string m_strBasisPathHead;
		private string m_strBasisPathTail;
		private string m_strNombrePathRight;
		private string m_strNombrePathLeft;
		private string m_strNombrePathSpread;
		private string m_strNombrePathHead;
		private string m_strNombrePathTail;
		private string m_strGuidelinePath;

		/// <summary>
		/// Page layout from mMedia, in the same unit throughout; Page_Load stops the request if any
		/// of these is below 1.
		/// </summary>
		private double m_dPaperHeight;
		private double m_dPaperWidth;
		private double m_dPaperWidthSpread;
		private double m_dMarginTop;
		private double m_dMarginBottom;
		private double m_dMarginLeft;
		private double m_dMarginLeftSpread;
		private double m_dMarginRight;
		private double m_dMarginRightSpread;
		private double m_dStageSpacing;
		private int m_nStageCount;

		/// <summary>
		/// Derived in Page_Load: m_dStagePitch is the height of one stage including its spacing,
		/// and the guide widths are paper widths minus both side margins.
		/// </summary>
		private double m_dStagePitch;
		private double m_dGuideWidth;
		private double m_dGuideWidthSpread;

		//DATフォーマットテキストフォルダ
		private string m_strEdiText;
		//DATフォーマットバッチフォルダ
		private string m_strEdiBatch;
		//DATフォーマット画像フォルダ
		private string m_strEdiGazou;

		//システムルートパス
		private string m_strSystemRoot;

		//日付用数値正規化テーブル
		private ArrayList m_arDateNM;
		//ページ用数値正規化テーブル
		private ArrayList m_arPageNM;

		/// <summary>
		/// Date and page strings substituted into the trigger templates; most are full-width,
		/// m_strWeekday comes straight from ToString and the NM values come from the normalisation
		/// tables.
		/// </summary>
		private string m_strYear;
		private string m_strJEra;
		private string m_strJYear;
		private string m_strNEditMonth;
		private string m_strNEditDay;
		private string m_strWEditMonth;
		private string m_strWEditDay;
		private string m_strMonth;
		private string m_strDay;
		private string m_strWeekday;
		private string m_strNMMonth;
		private string m_strNMDay;
		private string m_strSeriesID;

		/// <summary>
		/// Folder that receives the queue files, with #ROOT# already replaced by the system root.
		/// </summary>
		private string m_strQueuePath;
		//グループ生成コマンド
		private string m_strCreateDocumentGroupCommand;
		//テンプレートコピーコマンド
		private string m_strCopyDocumentCommand;
		//ファイル名変更コマンド
		private string m_strRenameNewsCommand;
		//欄外トリガー読込コマンド
		private string m_strLoadMarginTriggerCommand;
		//ガイドライン読込コマンド
		private string m_strLoadGuideTriggerCommand;

		/// <summary>
		/// Save-path templates that still hold #GENRE# and #PROCESS#, which are filled per page in
		/// CreateCommandText.
		/// </summary>
		private string m_strNombreTrgSavePath;
		private string m_strGuidelineTrgSavePath;
		private string m_strSaveBatchPath;

		private string m_strCommandLine;

		/// <summary>
		/// Request value compared with "0", "2" and "3" to decide which pages are rebuilt and
		/// whether a batch is queued.
		/// </summary>
		private string m_strMakeMode;

	
		/// <summary>
		/// Builds all settings first, then loops over the pages, because CreateCommandText reads
		/// every field set here; any Response.End along the way stops the loop, so pages after a
		/// failing one are not processed.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			string strSQL;
			string[] arMarker;
			string[] arBuild;
			string[] arGenreID;
			string[] arStyleID = null;
			string[] arPageNumber;
			string[] arProcessID;
			string[] arAdvertHeight = null;
			string strPageCount;
			string strPage;
			int nCount;
			int nIndex;


			m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
			m_sqlCmd = new OracleCommand();
			m_sqlCmd.Connection = m_sqlConn;
			m_sqlConn.Open();


			m_strNewsID = Request["NewsID"];
			m_strMediaID = Request["MediaID"];
			m_strNewsDate = Request["NewsDate"];
			m_strSectionID = Request["SectionID"];
			m_strEditionID = Request["EditionID"];
			// The "#" format drops leading zeros before widening, so "05" becomes the full-width
			// form of "5"; a value of 0 formats to an empty string.
			m_strWSectionID = Common.ToWide(Convert.ToInt16(m_strSectionID).ToString("#"));
			m_strWEditionID = Common.ToWide(Convert.ToInt16(m_strEditionID).ToString("#"));

			// Convert.ToDateTime uses the server culture, and the same NewsDate string is later
			// sent as the Oracle NewsDate parameter.
			m_dtEditDate = Convert.ToDateTime(m_strNewsDate);
			m_strNEditMonth = m_dtEditDate.ToString("MM");
			m_strNEditDay = m_dtEditDate.ToString("dd");
			m_strWEditMonth = Common.ToWide(m_strNEditMonth);
			m_strWEditDay = Common.ToWide(m_strNEditDay);

			Calendar cal = new JapaneseCalendar();
			CultureInfo culi = new CultureInfo("ja-JP");
			culi.DateTimeFormat.Calendar = cal;
			// The day after the edit date drives the printed date; at the end of a month this
			// moves month and day into the next month, and the era and year can change too.
			m_dtNewsDate = m_dtEditDate.AddDays(1);
			// Era and year come from culi, whose calendar is the Japanese calendar, while "yyyy"
			// on the next line uses the Gregorian year.
			m_strJEra = Common.ToWide(m_dtNewsDate.ToString("ggg",culi));
			m_strJYear = Common.ToWide(m_dtNewsDate.ToString("yy",culi));
			m_strYear = Common.ToWide(m_dtNewsDate.ToString("yyyy"));
			m_strMonth = Common.ToWide(m_dtNewsDate.ToString("MM"));
			m_strDay = Common.ToWide(m_dtNewsDate.ToString("dd"));
			// This format call is given no culture, so the weekday name follows the thread's
			// current culture rather than culi.
			m_strWeekday = m_dtNewsDate.ToString("ddd");


			///////////////////////////////////////////////////////////////////////
			// 媒体情報を取得
			///////////////////////////////////////////////////////////////////////

			strSQL = "select nvl(MediaName,' ') as MediaName, " 
				+ " nvl(ProcessCount,1) as ProcessCount, "
				+ " nvl(GuidelinePath,' ') as GuidelinePath, "
				+ " nvl(PaperHeight,0) as PaperHeight, "
				+ " nvl(PaperWidth,0) as PaperWidth, "
				+ " nvl(PaperWidthSpread,0) as PaperWidthSpread, "
				+ " nvl(MarginTop,0) as MarginTop, "
				+ " nvl(MarginBottom,0) as MarginBottom, "
				+ " nvl(MarginLeft,0) as MarginLeft, "
				+ " nvl(MarginLeftSpread,0) as MarginLeftSpread, "
				+ " nvl(MarginRight,0) as MarginRight, "
				+ " nvl(MarginRightSpread,0) as MarginRightSpread, "
				+ " nvl(StageSpacing,0) as StageSpacing, "
				+ " nvl(StageCount,0) as StageCount, "
				+ " nvl(BasisPathRightPage,' ') as BasisPathRightPage, "
				+ " nvl(BasisPathLeftPage, ' ') as BasisPathLeftPage, "
				+ " nvl(BasisPathSpreadA,  ' ') as BasisPathSpreadA, "
				+ " nvl(BasisPathSpreadB,  ' ') as BasisPathSpreadB, "
				+ " nvl(BasisPathSpreadC,  ' ') as BasisPathSpreadC, "
				+ " nvl(BasisPathHead,     ' ') as BasisPathHead, "
				+ " nvl(BasisPathTail,     ' ') as BasisPathTail, "
				+ " nvl(NombrePathRight,   ' ') as NombrePathRight, "
				+ " nvl(NombrePathLeft,    ' ') as NombrePathLeft, "
				+ " nvl(NombrePathSpread,  ' ') as NombrePathSpread, "
				+ " nvl(NombrePathHead,    ' ') as NombrePathHead, "
				+ " nvl(NombrePathTail,    ' ') as NombrePathTail "
				+ "  from mMedia " 
				+ " where NewsID = :NewsID "
				+ " and MediaID = :MediaID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter("NewsID", m_strNewsID);
			SetParameter("MediaID", m_strMediaID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// Only the first matching row is read; NULL columns arrive as a blank or 0 through
			// nvl, and Trim turns the blank into an empty string, so an empty path means "not
			// set".
			if (m_sqlDR.Read())
			{
				m_strMediaName = ((string)m_sqlDR["MediaName"]).Trim();
				m_nProcessCount = Convert.ToInt32(m_sqlDR["ProcessCount"].ToString());

				m_strGuidelinePath = ((string)m_sqlDR["GuidelinePath"]).Trim();

				m_dPaperHeight = Convert.ToDouble(m_sqlDR["PaperHeight"].ToString());
				m_dPaperWidth = Convert.ToDouble(m_sqlDR["PaperWidth"].ToString());
				m_dPaperWidthSpread = Convert.ToDouble(m_sqlDR["PaperWidthSpread"].ToString());
				m_dMarginTop = Convert.ToDouble(m_sqlDR["MarginTop"].ToString());
				m_dMarginBottom = Convert.ToDouble(m_sqlDR["MarginBottom"].ToString());
				m_dMarginLeft = Convert.ToDouble(m_sqlDR["MarginLeft"].ToString());
				m_dMarginLeftSpread = Convert.ToDouble(m_sqlDR["MarginLeftSpread"].ToString());
				m_dMarginRight = Convert.ToDouble(m_sqlDR["MarginRight"].ToString());
				m_dMarginRightSpread = Convert.ToDouble(m_sqlDR["MarginRightSpread"].ToString());
				m_dStageSpacing = Convert.ToDouble(m_sqlDR["StageSpacing"].ToString());
				m_nStageCount = Convert.ToInt32(m_sqlDR["StageCount"].ToString());
				

				m_strBasisPathRight = ((string)m_sqlDR["BasisPathRightPage"]).Trim();
				m_strBasisPathLeft = ((string)m_sqlDR["BasisPathLeftPage"]).Trim();
				m_strBasisPathSpreadA = ((string)m_sqlDR["BasisPathSpreadA"]).Trim();
				m_strBasisPathSpreadB = ((string)m_sqlDR["BasisPathSpreadB"]).Trim();
				m_strBasisPathSpreadC = ((string)m_sqlDR["BasisPathSpreadC"]).Trim();
				m_strBasisPathHead = ((string)m_sqlDR["BasisPathHead"]).Trim();
				m_strBasisPathTail = ((string)m_sqlDR["BasisPathTail"]).Trim();
				m_strNombrePathRight = ((string)m_sqlDR["NombrePathRight"]).Trim();
				m_strNombrePathLeft = ((string)m_sqlDR["NombrePathLeft"]).Trim();
				m_strNombrePathSpread = ((string)m_sqlDR["NombrePathSpread"]).Trim();
				m_strNombrePathHead = ((string)m_sqlDR["NombrePathHead"]).Trim();
				m_strNombrePathTail = ((string)m_sqlDR["NombrePathTail"]).Trim();

			}
			else
			{
				// With no mMedia row, fixed layout values are used and every template path is
				// empty, so later template selection only succeeds if the genre row supplies a
				// path.
				m_strMediaName = "";
				m_nProcessCount = 1;

				m_strGuidelinePath = "";

				m_dPaperHeight = 297;
				m_dPaperWidth = 210.01;
				m_dPaperWidthSpread = 210.01;
				m_dMarginTop = 29;
				m_dMarginBottom = 44.59;
				m_dMarginLeft = 34.6;
				m_dMarginLeftSpread = 34.6;
				m_dMarginRight = 34.6;
				m_dMarginRightSpread = 34.6;
				m_dStageSpacing = 3.02;
				m_nStageCount = 11;
				
				m_strBasisPathRight = "";
				m_strBasisPathLeft = "";
				m_strBasisPathSpreadA = "";
				m_strBasisPathSpreadB = "";
				m_strBasisPathSpreadC = "";
				m_strBasisPathHead = "";
				m_strBasisPathTail = "";
				m_strNombrePathRight = "";
				m_strNombrePathLeft = "";
				m_strNombrePathSpread = "";
				m_strNombrePathHead = "";
				m_strNombrePathTail = "";
			}
			m_sqlDR.Close();
			// nvl turns missing layout columns into 0, so this check also catches unset columns;
			// Response.End stops the request before the stage pitch below would divide by a zero
			// StageCount.
			if((m_dPaperHeight < 1)||(m_dPaperWidth < 1)||(m_dPaperWidthSpread < 1)
				||(m_dMarginTop < 1)||(m_dMarginBottom < 1)||(m_dMarginLeft < 1)||(m_dMarginLeftSpread < 1)
				||(m_dMarginRight < 1)||(m_dMarginRightSpread < 1)||(m_dStageSpacing < 1)||(m_nStageCount < 1))
			{
				Response.Write("<center><table height='100%'><tr><td><img src='../icon/ic_shinnyukinshi.gif' width='70%' ></td><td><b>組体裁情報が正しく登録されていません。<br>媒体マスターを確認してください。<b></td><tr></table></center>");
				Response.End();
			}

			// With the fallback values: (297 - 29 - 44.59 + 3.02) / 11 = 226.43 / 11 ≈ 20.5845.
			// Spacing is added once because the last stage has no gap below it.
			m_dStagePitch = (m_dPaperHeight - m_dMarginTop - m_dMarginBottom + m_dStageSpacing) / m_nStageCount;
			// With the fallback values: 210.01 - 34.6 - 34.6 = 140.81.
			m_dGuideWidth = m_dPaperWidth - m_dMarginLeft - m_dMarginRight ;
			m_dGuideWidthSpread = m_dPaperWidthSpread - m_dMarginLeftSpread - m_dMarginRightSpread ;

			m_strEdiText = GetProfileString("SDIGIInfo","EdiText");
			m_strEdiBatch = GetProfileString("SDIGIInfo","EdiBatch");
			m_strEdiGazou = GetProfileString("SDIGIInfo","EdiGazou");
			m_strSystemRoot = GetProfileString("PELMERIOInfo","SystemRoot");

			m_strQueuePath = GetProfileString("BatchJobInfo","CommandQueuePath");
			// mSystemInfo paths may contain #ROOT#, which is replaced here by the SystemRoot
			// entry; the same substitution is applied to the NM table paths and the guideline
			// template path.
			m_strQueuePath = m_strQueuePath.Replace("#ROOT#",m_strSystemRoot);

			string strDateNM;
			string strPageNM;

			strDateNM = GetProfileString("TriggerNMTablePath","DateNM");
			strDateNM = strDateNM.Replace("#ROOT#",m_strSystemRoot);
			// The tables are read from disk and sorted once here, and every BinarySearch later
			// depends on that sort.
			m_arDateNM = LoadNMTable(strDateNM);

			strPageNM = GetProfileString("TriggerNMTablePath","PageNM");
			strPageNM = strPageNM.Replace("#ROOT#",m_strSystemRoot);
			m_arPageNM = LoadNMTable(strPageNM);

			// The command templates get media, edit month and edit day now; #GENRE#, #SOURCE#,
			// #PAGE# and #PROCESS# stay in them until CreateCommandText fills them per page.
			m_strCreateDocumentGroupCommand = GetProfileString("SDIGICommand","CreateDocumentGroup");
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#MEDIA#",m_strMediaName);
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#MONTH#",m_strWEditMonth);
			m_strCreateDocumentGroupCommand = m_strCreateDocumentGroupCommand.Replace("#DAY#",m_strWEditDay);

			m_strCopyDocumentCommand = GetProfileString("SDIGICommand","CopyDocument");
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#MEDIA#",m_strMediaName);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#MONTH#",m_strWEditMonth);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#DAY#",m_strWEditDay);
			m_strCopyDocumentCommand = m_strCopyDocumentCommand.Replace("#EDITION#",m_strWEditionID);

			m_strRenameNewsCommand = GetProfileString("SDIGICommand","RenameNews");
			m_strRenameNewsCommand = m_strRenameNewsCommand.Replace("#MEDIA#",m_strMediaName);
			m_strRenameNewsCommand = m_strRenameNewsCommand.Replace("#MONTH#",m_strWEditMonth);
			m_strRenameNewsCommand = m_strRenameNewsCommand.Replace("#DAY#",m_strWEditDay);
			m_strRenameNewsCommand = m_strRenameNewsCommand.Replace("#EDITION#",m_strWEditionID);

			m_strLoadMarginTriggerCommand = GetProfileString("SDIGICommand","LoadMarginTrigger");
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#MEDIA#",m_strMediaName);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#MONTH#",m_strWEditMonth);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#DAY#",m_strWEditDay);
			m_strLoadMarginTriggerCommand = m_strLoadMarginTriggerCommand.Replace("#EDITION#",m_strWEditionID);

			m_strLoadGuideTriggerCommand = GetProfileString("SDIGICommand","LoadGuidelineTrigger");
			m_strLoadGuideTriggerCommand = m_strLoadGuideTriggerCommand.Replace("#MEDIA#",m_strMediaName);
			m_strLoadGuideTriggerCommand = m_strLoadGuideTriggerCommand.Replace("#MONTH#",m_strWEditMonth);
			m_strLoadGuideTriggerCommand = m_strLoadGuideTriggerCommand.Replace("#DAY#",m_strWEditDay);
			m_strLoadGuideTriggerCommand = m_strLoadGuideTriggerCommand.Replace("#EDITION#",m_strWEditionID);

			m_strNombreTrgSavePath = GetProfileString("TriggerSavePath","Margin");
			// Trigger save paths are rooted at the EdiText folder and use the full-width edit
			// month and day.
			m_strNombreTrgSavePath = m_strNombreTrgSavePath.Replace("#EDITXT#",m_strEdiText);
			m_strNombreTrgSavePath = m_strNombreTrgSavePath.Replace("#MEDIA#",m_strMediaName);
			m_strNombreTrgSavePath = m_strNombreTrgSavePath.Replace("#MONTH#",m_strWEditMonth);
			m_strNombreTrgSavePath = m_strNombreTrgSavePath.Replace("#DAY#",m_strWEditDay);

			m_strGuidelineTrgSavePath = GetProfileString("TriggerSavePath","Guideline");
			m_strGuidelineTrgSavePath = m_strGuidelineTrgSavePath.Replace("#EDITXT#",m_strEdiText);
			m_strGuidelineTrgSavePath = m_strGuidelineTrgSavePath.Replace("#MEDIA#",m_strMediaName);
			m_strGuidelineTrgSavePath = m_strGuidelineTrgSavePath.Replace("#MONTH#",m_strWEditMonth);
			m_strGuidelineTrgSavePath = m_strGuidelineTrgSavePath.Replace("#DAY#",m_strWEditDay);

			m_strSaveBatchPath = GetProfileString("BatchSavePath","CreateBasis");
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#EDIBATCH#",m_strEdiBatch);
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#MEDIA#",m_strMediaName);
			// Unlike the trigger paths, the batch path uses the narrow two-digit edit month and
			// day.
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#MONTH#",m_strNEditMonth);
			m_strSaveBatchPath = m_strSaveBatchPath.Replace("#DAY#",m_strNEditDay);

			m_strCommandLine = GetProfileString("BatchJobInfo","CommandLine");

			m_strGuidelinePath = m_strGuidelinePath.Replace("#ROOT#",m_strSystemRoot);

			// SeriesID fills #SERIES# in the margin trigger; when no schedule row is found, the
			// placeholder becomes empty.
			strSQL = "select nvl(SeriesID,'') as SeriesID "
				+ " from tSchedule "
				+ " where NewsID=:NewsID "
				+ "   and MediaID=:MediaID "
				+ "   and NewsDate=:NewsDate "
				+ "   and SectionID=:SectionID "
				+ "   and EditionID=:EditionID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter("NewsID", m_strNewsID);
			SetParameter("MediaID", m_strMediaID);
			SetParameter("NewsDate", m_strNewsDate);
			SetParameter("SectionID", m_strSectionID);
			SetParameter("EditionID", m_strEditionID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if (m_sqlDR.Read())
				m_strSeriesID = m_sqlDR["SeriesID"].ToString().Trim();
			else
				m_strSeriesID = "";
			m_sqlDR.Close();


			NMComparer nmComp;
			NMConv nm;
			nmComp = new NMComparer();

			// The probe key is the month without a leading zero followed by "=", so month 3 is
			// "3="; if it is not in the table, the full-width two-digit month is used instead.
			nm = new NMConv(m_dtNewsDate.ToString("M="));
			nCount = m_arDateNM.BinarySearch(nm,nmComp);
			if(nCount >= 0)
				m_strNMMonth = ((NMConv)(m_arDateNM[nCount])).m_strValue;			
			else
				m_strNMMonth = m_strMonth;

			// Same lookup for the day, for example "7=" for the 7th, falling back to the
			// full-width two-digit day.
			nm = new NMConv(m_dtNewsDate.ToString("d="));
			nCount = m_arDateNM.BinarySearch(nm,nmComp);
			if(nCount >= 0)
				m_strNMDay = ((NMConv)(m_arDateNM[nCount])).m_strValue;			
			else
				m_strNMDay = m_strDay;


			m_strMakeMode = Request["MakeMode"];

			// ラベルが付けられているプロセスを順に一度だけ実行する
			arMarker = Request["Marker"].Split(',');
			// These arrays are read in parallel by the same index as Marker, so each field must
			// have at least as many comma-separated entries as Marker.
			arBuild = Request["Builded"].Split(',');
			arGenreID = Request["GenreID"].Split(',');
			arStyleID = Request["StyleID"].Split(',');
			arPageNumber = Request["PageNumber"].Split(',');
			arProcessID = Request["ProcessID"].Split(',');
			arAdvertHeight = Request["AdvertHeight"].Split(',');
			strPageCount = Request["PageCount"];

			// Convert.ToInt16 throws on non-numeric text, so only an empty or missing PageCount is
			// handled here.
			if(strPageCount == null || strPageCount.Trim() == "")
				m_nPageCount = 0;
			else
				m_nPageCount = Convert.ToInt16(strPageCount);

			nCount = arMarker.Length;
			for (nIndex = 0; nIndex < nCount; nIndex++)
			{
				strPage = arMarker[nIndex];
				// An empty Marker entry means that row was not selected, so only rows with a page
				// ID are processed.
				if (strPage != "")
				{
					//強制出力以外は再生成しない
					if(arBuild[nIndex] != "0" && m_strMakeMode == "3")
					{
						// With MakeMode "3", a page whose build flag is not "0" is skipped
						// entirely, so no triggers are rewritten for it either.
						continue;
					}
					//見開きの奇数ページはスキップ
					if(Common.IsSpread(arStyleID[nIndex]))
					{
						// For a spread style, odd pages above 1 are skipped: page 3 is skipped,
						// while pages 1, 2 and 4 go on. Only one run is made per spread pair.
						if(Convert.ToInt16(strPage)%2 != 0 && Convert.ToInt16(strPage) > 1)
						{
							continue;
						}
					}
					// The media-level margin save path is passed in; CreateCommandText fills its
					// genre and process placeholders on a local copy, so the field stays reusable
					// for the next page.
					CreateCommandText(m_strNombreTrgSavePath,
						strPage, arPageNumber[nIndex],
						arBuild[nIndex], arGenreID[nIndex], arStyleID[nIndex], arProcessID[nIndex],
						arAdvertHeight[nIndex]);
				}
			}
		}

		/// <summary>
		/// A null value is sent as DBNull so that Oracle sees NULL; each caller clears Parameters
		/// first because the command is shared.
		/// </summary>
		private void SetParameter(string p_strName, string p_strValue)
		{
			m_sqlCmd.Parameters.Add(new OracleParameter(p_strName, (object)p_strValue ?? DBNull.Value));
		}

		/// <summary>
		/// Handles one page in a fixed order: genre lookup, margin trigger, optional guideline
		/// trigger, then the image folders. If the mode allows a rebuild, it goes on to write the
		/// command batch, the queue file and the tPages status. Any missing template or invalid
		/// value ends the whole request through Response.End.
		/// </summary>
		private void CreateCommandText(string p_strSavePath, string p_strPageID, string p_strPageNumber,
			string p_strBuild, string p_strGenreID, string p_strStyleID, string p_strProcessID,
			string p_strAdvertHeight)
		{
			//見開き処理
			bool bSpread = Common.IsSpread(p_strStyleID);

			///////////////////////////////////////////////////////////////////////
			// ジャンル情報を取得
			///////////////////////////////////////////////////////////////////////
			string strGenreName;
			string strGenreFullName;
			string strBasisPathRight;
			string strBasisPathLeft;
			string strBasisPathSpreadA;
			string strBasisPathSpreadB;
			string strBasisPathSpreadC;
			string strBasisPathHead;
			string strBasisPathTail;

			string strNombrePathRight;
			string strNombrePathLeft;
			string strNombrePathSpread;
			string strNombrePathHead;
			string strNombrePathTail;


			string strSQL;
			string strNombrePathTemplate;

			string strSharedProcessID;

			string strMoji;

			string strBasisPathSource;

			string strCommandPath, strCommandLine, strBatchPath;
			string[] arPath;

			strGenreName = "";
			strGenreFullName = "";
			strBasisPathRight = "";
			strBasisPathLeft = "";
			strBasisPathSpreadA = "";
			strBasisPathSpreadB = "";
			strBasisPathSpreadC = "";
			strBasisPathHead = "";
			strBasisPathTail = "";
			strNombrePathRight = "";
			strNombrePathLeft = "";
			strNombrePathSpread = "";
			strNombrePathHead = "";
			strNombrePathTail = "";


			// Genre-level paths take priority over the media-level ones; with no mGenre row every
			// local stays empty, so each choice below falls back to the media value.
			strSQL = "select nvl(GenreName,' ') as GenreName, "
				+ " nvl(GenreFullName,' ') as GenreFullName, "
				+ " nvl(BasisPathRight,' ') as BasisPathRight, "
				+ " nvl(BasisPathLeft,' ') as BasisPathLeft, "
				+ " nvl(BasisPathSpreadA,' ') as BasisPathSpreadA, "
				+ " nvl(BasisPathSpreadB,' ') as BasisPathSpreadB, "
				+ " nvl(BasisPathSpreadC,' ') as BasisPathSpreadC, "
				+ " nvl(BasisPathHead,' ') as BasisPathHead, "
				+ " nvl(BasisPathTail,' ') as BasisPathTail, "
				+ " nvl(NombrePathRight,' ') as NombrePathRight, "
				+ " nvl(NombrePathLeft,' ') as NombrePathLeft, "
				+ " nvl(NombrePathSpread,' ') as NombrePathSpread, "
				+ " nvl(NombrePathHead,' ') as NombrePathHead, "
				+ " nvl(NombrePathTail,' ') as NombrePathTail "
				+ "  from mGenre " 
				+ " where NewsID = :NewsID "
				+ "  and MediaID = :MediaID "
				+ "  and GenreID = :GenreID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter("NewsID", m_strNewsID);
			SetParameter("MediaID", m_strMediaID);
			SetParameter("GenreID", p_strGenreID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			if (m_sqlDR.Read())
			{
				strGenreName = ((string)m_sqlDR["GenreName"]).Trim();
				strGenreFullName = ((string)m_sqlDR["GenreFullName"]).Trim();
				strBasisPathRight = ((string)m_sqlDR["BasisPathRight"]).Trim();
				strBasisPathLeft = ((string)m_sqlDR["BasisPathLeft"]).Trim();
				strBasisPathSpreadA = ((string)m_sqlDR["BasisPathSpreadA"]).Trim();
				strBasisPathSpreadB = ((string)m_sqlDR["BasisPathSpreadB"]).Trim();
				strBasisPathSpreadC = ((string)m_sqlDR["BasisPathSpreadC"]).Trim();
				strBasisPathHead = ((string)m_sqlDR["BasisPathHead"]).Trim();
				strBasisPathTail = ((string)m_sqlDR["BasisPathTail"]).Trim();
				strNombrePathRight = ((string)m_sqlDR["NombrePathRight"]).Trim();
				strNombrePathLeft = ((string)m_sqlDR["NombrePathLeft"]).Trim();
				strNombrePathSpread = ((string)m_sqlDR["NombrePathSpread"]).Trim();
				strNombrePathHead = ((string)m_sqlDR["NombrePathHead"]).Trim();
				strNombrePathTail = ((string)m_sqlDR["NombrePathTail"]).Trim();
			}
			m_sqlDR.Close();

			// Page ID and page number are parsed as Int16, so non-numeric or out-of-range values
			// throw here.
			int nPageID = Convert.ToInt16(p_strPageID);
			int nPageNumber = Convert.ToInt16(p_strPageNumber);

			p_strSavePath = p_strSavePath.Replace("#GENRE#",strGenreName);
			p_strSavePath = p_strSavePath.Replace("#PROCESS#",Common.ToWide(p_strProcessID));

			// The choice checks spread first, then page 1 as head, then the last page as tail,
			// then odd pages as left and even pages as right. For example, page 5 of 8 gives left
			// and page 8 of 8 gives tail. A single page that is both 1 and the last is treated as
			// head.
			if(bSpread)
				if(strNombrePathSpread != "")
					strNombrePathTemplate = strNombrePathSpread;
				else
					strNombrePathTemplate = m_strNombrePathSpread;
			else if(nPageID==1) 
				if(strNombrePathHead != "")
					strNombrePathTemplate = strNombrePathHead;
				else
					strNombrePathTemplate = m_strNombrePathHead;
			else if(nPageID==m_nPageCount)
				if(strNombrePathTail != "")
					strNombrePathTemplate = strNombrePathTail;
				else
					strNombrePathTemplate = m_strNombrePathTail;
			else if(nPageID%2!=0)
				if(strNombrePathLeft != "")
					strNombrePathTemplate = strNombrePathLeft;
				else
					strNombrePathTemplate = m_strNombrePathLeft;
			else
				if(strNombrePathRight != "")
					strNombrePathTemplate = strNombrePathRight;
				else
					strNombrePathTemplate = m_strNombrePathRight;


			strNombrePathTemplate = strNombrePathTemplate.Replace("#ROOT#",m_strSystemRoot);

			// An empty template means neither the genre nor the media row set a path for this page
			// type.
			if(strNombrePathTemplate == "")
			{
				Response.Write("欄外トリガーテンプレートファイルが指定されていません");
				Response.End();
			}

			// The process ID written into #PROCESS# of the margin trigger may include IDs of other
			// processes on the same page; see GetSharedProcess.
			strSharedProcessID = GetSharedProcess(p_strPageID,p_strProcessID);
			CreateNombreTrigger(p_strSavePath,strNombrePathTemplate,
				strGenreName,strGenreFullName,nPageNumber,strSharedProcessID);

			int nAdvertHeight;
			string strTrgSavePath;
			strTrgSavePath = m_strGuidelineTrgSavePath;
			strTrgSavePath = strTrgSavePath.Replace("#GENRE#",strGenreName);
			strTrgSavePath = strTrgSavePath.Replace("#PROCESS#",Common.ToWide(p_strProcessID));

			// A height of 0 or less skips both the guideline trigger and, later, its load command;
			// Convert.ToInt32 throws on non-numeric text.
			nAdvertHeight = Convert.ToInt32(p_strAdvertHeight);
			if(nAdvertHeight > 0)
				CreateGuidelineTrigger(strTrgSavePath,strGenreName,nAdvertHeight,bSpread);

			// The image folders are created for every page handled, even when the mode check below
			// returns early.
			CreateEdigazou(strGenreName);

			// Triggers are always rewritten, but the batch and queue entry are only made for an
			// unbuilt page or when MakeMode is "0" or "2". For example, an already built page in
			// mode "1" gets new triggers and no queued job.
			if(p_strBuild != "0" && m_strMakeMode != "0" && m_strMakeMode != "2")
				return;

			//見開きの場合、スタイルが異なれば台紙パスを入れ替える
			if(p_strStyleID == Constants.IDN_STYLECODE_SPREAD_A)
				if(strBasisPathSpreadA != "")
					strBasisPathSource = strBasisPathSpreadA;
				else
					strBasisPathSource = m_strBasisPathSpreadA;
			else if(p_strStyleID == Constants.IDN_STYLECODE_SPREAD_B)
				if(strBasisPathSpreadB != "")
					strBasisPathSource = strBasisPathSpreadB;
				else
					strBasisPathSource = m_strBasisPathSpreadB;
			else if(p_strStyleID == Constants.IDN_STYLECODE_SPREAD_C)
				if(strBasisPathSpreadC != "")
					strBasisPathSource = strBasisPathSpreadC;
				else
					strBasisPathSource = m_strBasisPathSpreadC;
			//通常台紙
			else if(nPageID==1)
				if(strBasisPathHead != "")
					strBasisPathSource = strBasisPathHead;
				else
					strBasisPathSource = m_strBasisPathHead;
			else if(nPageID==m_nPageCount)
				if(strBasisPathTail != "")
					strBasisPathSource = strBasisPathTail;
				else
					strBasisPathSource = m_strBasisPathTail;
			else if(nPageID%2!=0)
				if(strBasisPathLeft != "")
					strBasisPathSource = strBasisPathLeft;
				else
					strBasisPathSource = m_strBasisPathLeft;
			else
				if(strBasisPathRight != "")
					strBasisPathSource = strBasisPathRight;
				else
					strBasisPathSource = m_strBasisPathRight;

			// After the fallbacks, an empty source means no blank-page template is set for this
			// style or page position.
			if(strBasisPathSource == "")
			{
				Response.Write("マスター台紙パスが定義されていません。<br>");
				Response.End();
			}

			// The batch is first written to a temporary file in Shift_JIS and only copied to its
			// final folder once it is complete.
			strCommandPath = Path.GetTempFileName();
			TextWriter tw = new StreamWriter(strCommandPath,false,Encoding.GetEncoding("Shift_JIS"));

		    strMoji = m_strCreateDocumentGroupCommand;
			strMoji = strMoji.Replace("#GENRE#",strGenreName);
			// Full-width slashes are normalised to ASCII so that the group path can be split on
			// one separator.
			strMoji = strMoji.Replace("／","/");

			arPath = strMoji.Split('/');
			strMoji = arPath[0] + "／";
			// One line is written for each intermediate folder level, each ending with the last
			// segment. "a/b/c/d" writes "a／b／d" then "a／b／c／d". Fewer than three segments write
			// nothing.
			for(int i = 1;i < arPath.Length-1;i++)
			{
				strMoji = strMoji + arPath[i] + "／";
				tw.WriteLine(strMoji + arPath[arPath.Length-1]);
			}

			strMoji = m_strCopyDocumentCommand;
		    strMoji = strMoji.Replace("#GENRE#",strGenreName);
		    strMoji = strMoji.Replace("#SOURCE#",strBasisPathSource);
		    // A "0" is prefixed before widening, so page 3 becomes "03" and page 12 becomes "012",
		    // both in full-width digits.
		    strMoji = strMoji.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
		    strMoji = strMoji.Replace("#PROCESS#",Common.ToWide(p_strProcessID));
		    tw.WriteLine(strMoji);

			strMoji = m_strRenameNewsCommand;
		    strMoji = strMoji.Replace("#GENRE#",strGenreName);
		    strMoji = strMoji.Replace("#SOURCE#",strBasisPathSource);
		    strMoji = strMoji.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
		    strMoji = strMoji.Replace("#PROCESS#",Common.ToWide(p_strProcessID));
		    tw.WriteLine(strMoji);

			// The margin trigger load is always added; the guideline load below is added only when
			// a guideline trigger was written above.
			strMoji = m_strLoadMarginTriggerCommand;
		    strMoji = strMoji.Replace("#GENRE#",strGenreName);
		    strMoji = strMoji.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
		    strMoji = strMoji.Replace("#PROCESS#",Common.ToWide(p_strProcessID));
		    tw.WriteLine(strMoji);

			if(nAdvertHeight > 0)
			{
				strMoji = m_strLoadGuideTriggerCommand;
				strMoji = strMoji.Replace("#GENRE#",strGenreName);
				strMoji = strMoji.Replace("#PAGE#",Common.ToWide("0" + p_strPageID));
				strMoji = strMoji.Replace("#PROCESS#",Common.ToWide(p_strProcessID));
				tw.WriteLine(strMoji);
			}

			tw.Close();

			//バッチファイル作成
			strBatchPath = m_strSaveBatchPath;
			strBatchPath = strBatchPath.Replace("#GENRE#",strGenreName);
			strBatchPath = strBatchPath.Replace("#PROCESS#",Common.ToWide(p_strProcessID));
			//同名のバッチがあった時用にファイル名をつける
			strBatchPath = Path.ChangeExtension(strBatchPath, null) + "(" + Path.GetFileNameWithoutExtension(strCommandPath) + ")" + Path.GetExtension(strBatchPath);
			File.Copy(strCommandPath,strBatchPath,true);
			File.Delete(strCommandPath);

			//イベントビューアとSDBGIに受け渡す情報ファイル作成
			if(HasLineBreak(m_strNewsID) || HasLineBreak(m_strMediaID) || HasLineBreak(m_strNewsDate)
				|| HasLineBreak(m_strSectionID) || HasLineBreak(m_strEditionID)
				|| HasLineBreak(p_strPageID) || HasLineBreak(p_strProcessID))
			{
				// A CR or LF in any identifier would split the key=value lines of the queue file
				// below, so the request stops here; the batch copied just above is left in place.
				Response.Write("パラメータが正しくありません。<br>");
				Response.End();
			}
			strCommandLine = m_strCommandLine;
			// Only the batch file name, not its folder, goes into the command line template.
			strCommandLine = strCommandLine.Replace("#BATCHFILE#",Path.GetFileName(strBatchPath));

			strCommandPath = Path.GetTempFileName();
			tw = new StreamWriter(strCommandPath,false,Encoding.GetEncoding("Shift_JIS"));
			// The queue file is written in sections: the command to run, then the index values
			// that identify the page and process.
			tw.WriteLine("[CommandInfo]");
			tw.WriteLine("Type=3");
			tw.WriteLine("Run=" + strCommandLine);
			tw.WriteLine("[PELMERIOIndex]");
			tw.WriteLine("NewsID=" + m_strNewsID);
			tw.WriteLine("MediaID=" + m_strMediaID);
			tw.WriteLine("NewsDate=" + m_strNewsDate);
			tw.WriteLine("SectionID=" + m_strSectionID);
			tw.WriteLine("EditionID=" + m_strEditionID);
			tw.WriteLine("PageID=" + p_strPageID);
			tw.WriteLine("ProcessID=" + p_strProcessID);
			tw.Close();

			
			// The queue file keeps its temporary file name, so each page gets a distinct file in
			// the queue folder.
			strTrgSavePath = m_strQueuePath + "\\" + Path.GetFileName(strCommandPath);
			File.Copy(strCommandPath,strTrgSavePath,true);
			File.Delete(strCommandPath);

			// Runs only after the queue file is in place, so status '7' is set only for pages that
			// were actually queued.
			UpdateData(p_strPageID,p_strProcessID);
		}

		/// <summary>
		/// Null counts as no line break, so a missing value passes this check.
		/// </summary>
		private static bool HasLineBreak(string p_strValue)
		{
			return p_strValue != null && p_strValue.IndexOfAny(new char[] {'\r', '\n'}) >= 0;
		}

		/// <summary>
		/// Marks one page and process row in tPages with status '7' and the database time; if no
		/// row matches, nothing is updated and no error is raised.
		/// </summary>
		private void UpdateData(string p_strPage, string p_strProcess)
		{
			string strSQL;

			strSQL = "update tPages "
				+ " set BuildBasis = '7', "
				+ " BuildBasisTime = sysdate "
				+ " where NewsID = :NewsID "
				+ " and MediaID = :MediaID "
				+ " and NewsDate = :NewsDate "
				+ " and SectionID = :SectionID "
				+ " and EditionID = :EditionID "
				+ " and PageID = :PageID "
				+ " and ProcessID = :ProcessID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter("NewsID", m_strNewsID);
			SetParameter("MediaID", m_strMediaID);
			SetParameter("NewsDate", m_strNewsDate);
			SetParameter("SectionID", m_strSectionID);
			SetParameter("EditionID", m_strEditionID);
			SetParameter("PageID", p_strPage);
			SetParameter("ProcessID", p_strProcess);
			m_sqlCmd.ExecuteNonQuery();
		}

		/// <summary>
		/// Expands the margin template line by line into a temporary file, then copies it over the
		/// save path and creates the folder if needed. The template and output are both read and
		/// written as Shift_JIS.
		/// </summary>
		private void CreateNombreTrigger(string p_strSavePath,string p_strTemplate,
			string p_strGenreNameS,string p_strGenreNameL,
			int p_nPageID,string p_strSharedProcessID)
		{
			string strPage;
			string strPageR;
			string strPageL;
			TextReader tRead = null;
			string strPath;
			TextWriter tWrite;
			string strMojiretsu;
			string strTrgFolder;

			// Page numbers go through the page NM table by their plain decimal text, so every page
			// number used must have an entry there.
			strPage = NMConvertPage(p_nPageID.ToString("0"));

			// Page 1 pairs the last page as right with page 1 as left; any other page pairs itself
			// as right with the next page as left. For example, page 4 of 8 gives right 4 and left
			// 5, and page 1 of 8 gives right 8 and left 1.
			if(p_nPageID==1)
			{
				strPageR = NMConvertPage(m_nPageCount.ToString("0"));
				strPageL = NMConvertPage(p_nPageID.ToString("0"));
			}
			else
			{
				strPageR = NMConvertPage(p_nPageID.ToString("0"));
				strPageL = NMConvertPage((p_nPageID+1).ToString("0"));
			}
			// #PAGE# is the page number padded to two digits and widened, so 4 becomes the
			// full-width form of "04".
			string strFullWPage = Common.ToWide(p_nPageID.ToString("00"));
			try
			{
				// If the template cannot be opened, the error and file path are shown and
				// Response.End stops the request, so tRead is never used while null.
				tRead = new StreamReader(p_strTemplate,Encoding.GetEncoding("Shift_JIS"));
			}
			catch(Exception ex)
			{
				Response.Write("<font color='red'>" 
							+ "欄外トリガーテンプレートファイルが使用できません" 
							+ "</font>" 
							+ "<br>" 
							+ "マスターメンテナンスの一括処理情報を確認してください。" 
							+ "<br>" 
							+ "ファイル＝" + p_strTemplate 
							+ "<br>"
							+ "詳細＝" + ex.ToString()
							+ "<br>");
				Response.End();
			}

			strPath = Path.GetTempFileName();

			tWrite = new StreamWriter(strPath,false,Encoding.GetEncoding("Shift_JIS"));
			while((strMojiretsu = tRead.ReadLine()) != null)
			{
				strMojiretsu = strMojiretsu.Replace("#MEDIA#",m_strMediaName);
				strMojiretsu = strMojiretsu.Replace("#MONTH#",m_strMonth);
				strMojiretsu = strMojiretsu.Replace("#DAY#",m_strDay);
				strMojiretsu = strMojiretsu.Replace("#GENRE#",p_strGenreNameS);
				strMojiretsu = strMojiretsu.Replace("#FULLNAME#",p_strGenreNameL);
				
				strMojiretsu = strMojiretsu.Replace("#YEAR#",m_strYear);
				strMojiretsu = strMojiretsu.Replace("#JERA#",m_strJEra);
				strMojiretsu = strMojiretsu.Replace("#JYEAR#",m_strJYear);
				
				strMojiretsu = strMojiretsu.Replace("#PAGE#",strFullWPage);
				strMojiretsu = strMojiretsu.Replace("#WEEKDAY#",m_strWeekday);

				// Placeholders in % marks take normalised values from the NM tables, while the #
				// placeholders take the plain full-width values.
				strMojiretsu = strMojiretsu.Replace("%MONTH%",m_strNMMonth);
				strMojiretsu = strMojiretsu.Replace("%DAY%",m_strNMDay);
				strMojiretsu = strMojiretsu.Replace("%PAGE%",strPage);
				strMojiretsu = strMojiretsu.Replace("%PAGERIGHT%",strPageR);
				strMojiretsu = strMojiretsu.Replace("%PAGELEFT%",strPageL);

				strMojiretsu = strMojiretsu.Replace("#SERIES#",m_strSeriesID);
				// A process followed by the processes that refer to it, or an empty string when
				// that list covers all processes.
				strMojiretsu = strMojiretsu.Replace("#PROCESS#",p_strSharedProcessID);
				
				strMojiretsu = strMojiretsu.Replace("#SECTION#",m_strWSectionID);
				
				tWrite.WriteLine(strMojiretsu);
			}

			tWrite.Close();
			tRead.Close();

			// The trigger folder is created on demand; File.Copy with overwrite replaces any
			// earlier trigger for the same genre and process.
			strTrgFolder = Path.GetDirectoryName(p_strSavePath);
			if(!Directory.Exists(strTrgFolder))
				Directory.CreateDirectory(strTrgFolder);
			File.Copy(strPath,p_strSavePath,true);
			File.Delete(strPath);
		}

		/// <summary>
		/// Writes a guideline trigger for an advert that fills the bottom p_nAdvertHeight stages,
		/// using the spread left margin and width for spreads and the single-page ones otherwise.
		/// </summary>
		private void CreateGuidelineTrigger(string p_strSavePath,string p_strGenreNameS,int p_nAdvertHeight,bool bSpread)
		{
			double dLeft,dWidth,dTop,dHeight;
			double dCenter;
			TextReader tRead = null;
			string strPath;
			TextWriter tWrite;
			string strMojiretsu;
			string strTrgFolder;

			if(bSpread)
			{
				dLeft = m_dMarginLeftSpread;
				dWidth = m_dGuideWidthSpread;
			}
			else
			{
				dLeft = m_dMarginLeft;
				dWidth = m_dGuideWidth;
			}
			// The advert starts after the stages above it. With the fallback layout and 5 stages:
			// 29 + 20.5845 × 6 ≈ 152.507 for the top, 20.5845 × 5 - 3.02 ≈ 99.903 for the height.
			dTop = m_dMarginTop + m_dStagePitch * (m_nStageCount - p_nAdvertHeight);
			dHeight = m_dStagePitch * p_nAdvertHeight - m_dStageSpacing;
			// The line sits halfway into the spacing above the advert: 152.507 - 1.51 = 150.997 in
			// the example.
			dCenter = dTop - m_dStageSpacing/2;

			try
			{
				tRead = new StreamReader(m_strGuidelinePath,Encoding.GetEncoding("Shift_JIS"));
			}
			catch(Exception ex)
			{
				Response.Write("<font color='red'>" 
					+ "ガイドライントリガーテンプレートファイルが使用できません" 
					+ "</font>" 
					+ "<br>" 
					+ "マスターメンテナンスの一括処理情報を確認してください。" 
					+ "<br>" 
					+ "ファイル＝" + m_strGuidelinePath 
					+ "<br>"
					+ "詳細＝" + ex.ToString()
					+ "<br>");
				Response.End();
			}

			strPath = Path.GetTempFileName();

			tWrite = new StreamWriter(strPath,false,Encoding.GetEncoding("Shift_JIS"));
			// When the advert fills every stage, each horizontal line command in the template gets
			// a prefix so that no line is drawn. Coordinates are written with three decimals.
			while((strMojiretsu = tRead.ReadLine()) != null)
			{
				//全段広告定型は線なし
				if(p_nAdvertHeight == m_nStageCount)
					strMojiretsu = strMojiretsu.Replace("￥横線(","＃＃￥横線(");

				strMojiretsu = strMojiretsu.Replace("#MEDIA#",m_strMediaName);
				strMojiretsu = strMojiretsu.Replace("#MONTH#",m_strMonth);
				strMojiretsu = strMojiretsu.Replace("#DAY#",m_strDay);
				strMojiretsu = strMojiretsu.Replace("#GENRE#",p_strGenreNameS);
				strMojiretsu = strMojiretsu.Replace("#LINE_LEFT#",dLeft.ToString("0.000"));
				strMojiretsu = strMojiretsu.Replace("#LINE_TOP#",dCenter.ToString("0.000"));
				strMojiretsu = strMojiretsu.Replace("#LINE_WIDTH#",dWidth.ToString("0.000"));
				strMojiretsu = strMojiretsu.Replace("#RECT_LEFT#",dLeft.ToString("0.000"));
				strMojiretsu = strMojiretsu.Replace("#RECT_TOP#",dTop.ToString("0.000"));
				strMojiretsu = strMojiretsu.Replace("#RECT_WIDTH#",dWidth.ToString("0.000"));
				strMojiretsu = strMojiretsu.Replace("#RECT_HEIGHT#",dHeight.ToString("0.000"));

				tWrite.WriteLine(strMojiretsu);
			}

			tWrite.Close();
			tRead.Close();

			// Same on-demand folder creation and overwrite as the margin trigger.
			strTrgFolder = Path.GetDirectoryName(p_strSavePath);
			if(!Directory.Exists(strTrgFolder))
				Directory.CreateDirectory(strTrgFolder);
			File.Copy(strPath,p_strSavePath,true);
			File.Delete(strPath);
		}

		/// <summary>
		/// Self-joins tPages to find rows on the same page whose ReferProcessID is this process and
		/// whose genre is null or '000'. Their ProcessIDs, selected under the alias ReferProcessID,
		/// are appended after the given process in database order. For example, X with referring
		/// rows Y and Z gives "XYZ".
		/// </summary>
		private string GetSharedProcess(string p_strPageID,string p_strProcessID)
		{
			string strSQL;
			string strResult;

			strSQL = "select t1.PageID as PageID,"
				+ "t1.ProcessID as ProcessID,"
				+ "t2.ProcessID as ReferProcessID "
				+ " from tPages t1,tPages t2 "
				+ " where t1.NewsID=:NewsID "
				+ " and t1.MediaID=:MediaID "
				+ " and t1.NewsDate=:NewsDate "
				+ " and t1.SectionID=:SectionID "
				+ " and t1.EditionID=:EditionID "
				+ " and t1.PageID=:PageID "
				+ " and t1.ProcessID=:ProcessID "
				+ " and t2.NewsID=t1.NewsID "
				+ " and t2.MediaID=t1.MediaID "
				+ " and t2.NewsDate=t1.NewsDate "
				+ " and t2.SectionID=t1.SectionID "
				+ " and t2.EditionID=t1.EditionID "
				+ " and t2.PageID=t1.PageID "
				+ " and (t2.GenreID is null or t2.GenreID='000') "
				+ " and t2.ReferProcessID=t1.ProcessID ";
			m_sqlCmd.CommandText = strSQL;
			m_sqlCmd.Parameters.Clear();
			SetParameter("NewsID", m_strNewsID);
			SetParameter("MediaID", m_strMediaID);
			SetParameter("NewsDate", m_strNewsDate);
			SetParameter("SectionID", m_strSectionID);
			SetParameter("EditionID", m_strEditionID);
			SetParameter("PageID", p_strPageID);
			SetParameter("ProcessID", p_strProcessID);
			m_sqlDR = m_sqlCmd.ExecuteReader();
			// The result starts with the page's own process, so with no referring rows it is just
			// that ID.
			strResult = p_strProcessID.Trim();
			while (m_sqlDR.Read())
				strResult += ((string)m_sqlDR["ReferProcessID"]).Trim();

			m_sqlDR.Close();

			// When the list equals the first ProcessCount characters of Constants.PROCESSID, the
			// empty string is returned in place of the full list.
			if (strResult == Constants.PROCESSID.Substring(0, m_nProcessCount))
				strResult = "";

			return strResult;
		}

		/// <summary>
		/// Creates the image root, a dated subfolder and a genre subfolder in turn; existing
		/// folders are left as they are.
		/// </summary>
		private void CreateEdigazou(string p_strGenreName)
		{
			string strPath;

			//DATフォルダ作成
			strPath = m_strEdiGazou;
			if(!Directory.Exists(strPath))
				Directory.CreateDirectory(strPath);	
			
			// The dated folder uses the edit date, not the next-day news date, as full-width month
			// and day followed by the month and day marks.
			strPath = strPath + "\\" + Common.ToWide(m_dtEditDate.ToString("MM月dd日"));
			if(!Directory.Exists(strPath))
				Directory.CreateDirectory(strPath);	
			
			strPath = strPath + "\\" + p_strGenreName;
			if(!Directory.Exists(strPath))
				Directory.CreateDirectory(strPath);	
		}

		/// <summary>
		/// Reads one setting from mSystemInfo by section and entry. nvl plus Trim make an unset
		/// value an empty string. The parameters are cleared because the shared command may still
		/// hold those of the previous query.
		/// </summary>
		private string GetProfileString(string p_strSection,string p_strEntry)
		{
			string strMoji;
			m_sqlCmd.Parameters.Clear();
			m_sqlCmd.CommandText = " select nvl(ValueString,' ') " 
				+ " from mSystemInfo "
				+ " where SectionName ='" + p_strSection + "' "
				+ " and EntryName = '" + p_strEntry + "' ";
			strMoji = (string)m_sqlCmd.ExecuteScalar();
			return strMoji.Trim();
		}

		private string NMConvertPage(string p_strSource)
		{
			int nCount;
			NMComparer nmComp;
			NMConv nm;

			nmComp = new NMComparer();

			// The probe has the same "text=" shape used for the date lookups in Page_Load, and the
			// search relies on the table having been sorted with NMComparer in LoadNMTable.
			nm = new NMConv(p_strSource + "=");
			nCount = m_arPageNM.BinarySearch(nm,nmComp);
			return ((NMConv)(m_arPageNM[nCount])).m_strValue;			
		}

		/// <summary>
		/// Reads a Shift_JIS table file into NMConv entries and sorts them with NMComparer, the
		/// same comparer every BinarySearch uses; the file is read once per request.
		/// </summary>
		private ArrayList LoadNMTable(string p_strTable)
		{
			ArrayList arList = new ArrayList();
			string strMoji;
			NMConv nm;
			TextReader rd = new StreamReader(p_strTable,Encoding.GetEncoding("Shift_JIS"));
			while((strMoji = rd.ReadLine()) != null)
			{
				// Blank lines and lines starting with '#' are skipped; a line with leading spaces
				// before '#' is still loaded.
				if(strMoji.Trim() != "" && strMoji[0] != '#')
				{
					nm = new NMConv(strMoji);
					arList.Add(nm);
				}
			}
			rd.Close();
			NMComparer nmComp;
			nmComp = new NMComparer();
			arList.Sort(nmComp);
			return arList;
		}

		/// <summary>
		/// Closes the connection opened at the start of Page_Load once the page is done.
		/// </summary>
		private void Page_Unload(object sender, System.EventArgs e)
		{
			m_sqlConn.Close();
		}


		#region Web フォーム デザイナで生成されたコード 
		/// <summary>
		/// Hooks Page_Load and Page_Unload through InitializeComponent before the base page
		/// initialises.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN : この呼び出しは、ASP.NET Web フォーム デザイナで必要です。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。コードの内容をコード エディタで変更しな
		/// いでください。
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
			this.Unload += new System.EventHandler(this.Page_Unload);
		}
		#endregion
	}
}
