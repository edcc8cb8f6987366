/*
 * Runs the output job for one edition. It reads the paper, media, date, section and edition from
 * the query string. For each page listed in the Marker parameter, it fills a media-level command
 * template and saves it as a batch file. It then drops a send-request file into the command queue
 * directory and updates the page's status in tPages. Page_Load opens one Oracle connection and one
 * shared command that every query here reuses, loads master data and settings into fields before
 * Output runs per marker, and calls CreateContentsInfo last to write a page listing; Page_Unload
 * closes the connection.
 */
using System;
using System.IO;
using System.Text;
using System.Data.OracleClient;
using System.Web.Security;

namespace PELMERIO.ASPX.Output
{
    //
    // ジョブ実行画面
    //
    public class OutputJob : System.Web.UI.Page
    {
        /// <summary>
        /// Single connection opened in Page_Load and closed in Page_Unload; every query in this
        /// page runs on it through m_sqlCmd.
        /// </summary>
        OracleConnection m_sqlConn;
        /// <summary>
        /// Shared command object whose Parameters collection grows with each SetParameter call, so
        /// each query clears it first or earlier bind variables would remain.
        /// </summary>
        OracleCommand m_sqlCmd;
        /// <summary>
        /// Reader reused by the multi-row queries; each one is closed before the shared command
        /// executes again.
        /// </summary>
        OracleDataReader m_sqlDR;

        string m_strNewsID;
        string m_strMediaID;
        /// <summary>
        /// Raw NewsDate request value; the code treats it as the edit date, and the paper date is
        /// one day later (m_dtNewsDate).
        /// </summary>
        string m_strEditDate;
        string m_strSectionID;
        string m_strEditionID;
        string m_strNewsName;
        string m_strMediaName;
        DateTime m_dtEditDate;
        DateTime m_dtNewsDate;
        /// <summary>
        /// Edition ID formatted with "#" and then passed through Common.ToWide; an edition of 0
        /// formats to an empty string before ToWide.
        /// </summary>
        string m_strWEditionID;
        string m_strExtMediaID;
        /// <summary>
        /// Taken from mMedia.ProcessCount, 4 when the column is null; CreateContentsInfo uses it to
        /// pick one character of Constants.PROCESSID.
        /// </summary>
        int m_nProcessCount;
        string m_strMonth;
        string m_strDay;
        /// <summary>
        /// Two-digit month and day of the paper date, used in the PS file name; m_strMonth and
        /// m_strDay are their ToWide forms.
        /// </summary>
        string m_strNMonth;
        string m_strNDay;
        /// <summary>
        /// Month and day of the edit date itself: the N forms go into the batch save path, and the
        /// W forms (after ToWide) go into the command templates.
        /// </summary>
        string m_strNEditMonth;
        string m_strWEditMonth;
        string m_strNEditDay;
        string m_strWEditDay;
        string m_strSystemRoot;

        public string m_strColorSendQueue;
        public string m_strMonoSendQueue;
        public string m_strSpotSendQueue;
        /// <summary>
        /// Four command templates from mMedia, chosen per page by style (spread or single) and
        /// colour (K or other). #MEDIA#, #MONTH#, #DAY# and #EDITION# are filled once in Page_Load;
        /// #GENRE#, #FILE#, #COLOR#, #PAGE# and #PROCESS# are filled per page in Output.
        /// </summary>
        public string m_strOutputCommand;
        public string m_strOutputCommandSpread;
        public string m_strOutputCommandColor;
        public string m_strOutputCommandSpreadColor;
        public string m_strEdiBatchPath;
        /// <summary>
        /// Path template for saved batch files; #GENRE#, #COLOR# and #PROCESS# are still open after
        /// Page_Load and are filled per page.
        /// </summary>
        public string m_strBatchSavePath;
        /// <summary>
        /// Template from mSystemInfo whose #BATCHFILE# placeholder receives the saved batch file
        /// name.
        /// </summary>
        public string m_strCommandLine;
        /// <summary>
        /// Directory prefix, made to end in a backslash, for the SourceFile entry of each send
        /// request.
        /// </summary>
        public string m_strEdiPSDir;

        /// <summary>
        /// Send device settings from mDevice, copied into every send request file; #ROOT# in the
        /// queue value is replaced by the system root.
        /// </summary>
        public string m_strSendQueue;
        public string m_strFTPServer;
        public string m_strFTPUserID;
        public string m_strFTPPassword;
        public string m_strSubFolderColor;
        public string m_strSubFolderMono;
        public string m_strSubFolderSpot;

        /// <summary>
        /// Directory, made to end in a backslash, into which each send request file is copied.
        /// </summary>
        public string m_strAFCQuePath;

        /// <summary>
        /// Steps run in a fixed order: open the connection, read parameters, derive dates, load
        /// names and templates, then load device and system settings. Only then does it call Output
        /// per marker and finally CreateContentsInfo, since Output reads every field set before it.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //
            // データベース
            //
            m_sqlConn = new OracleConnection(Constants.IDS_CONNECTION);
            m_sqlCmd = new OracleCommand();
            m_sqlCmd.Connection = m_sqlConn;
            m_sqlConn.Open();

            //
            // パラメータ取得
            //
            m_strNewsID = Request["NewsID"];
            m_strMediaID = Request["MediaID"];
            m_strEditDate = Request["NewsDate"];
            m_strSectionID = Request["SectionID"];
            m_strEditionID = Request["EditionID"];

            // Convert.ToDateTime throws a FormatException when NewsDate is not a date, and a
            // missing NewsDate gives DateTime.MinValue.
            m_dtEditDate = Convert.ToDateTime(m_strEditDate);
            m_strNEditMonth = m_dtEditDate.ToString("MM");
            m_strWEditMonth = Common.ToWide(m_strNEditMonth);
            m_strNEditDay = m_dtEditDate.ToString("dd");
            m_strWEditDay = Common.ToWide(m_strNEditDay);
            // The paper date is the day after the edit date, so at a month end the two differ in
            // month too, e.g. edit day 31 gives paper day 01 of the next month.
            m_dtNewsDate = m_dtEditDate.AddDays(1);
            m_strNMonth = m_dtNewsDate.ToString("MM");
            m_strMonth = Common.ToWide(m_strNMonth);
            m_strNDay = m_dtNewsDate.ToString("dd");
            m_strDay = Common.ToWide(m_strNDay);
            // The Int16 conversion drops leading zeros, so edition "03" becomes "3"; a non-numeric
            // edition throws.
            m_strWEditionID = Common.ToWide(Convert.ToInt16(m_strEditionID).ToString("#"));

            //
            // 名称等を取得
            // 
            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            m_sqlCmd.CommandText = ""
                + "select nvl(NewsName,' ') from mNewsName "
                + " where NewsID=:NewsID ";
            // nvl turns a null name into one space, which Trim makes empty; if no mNewsName row
            // exists, ExecuteScalar returns null and Trim throws.
            m_strNewsName = ((string)m_sqlCmd.ExecuteScalar()).Trim();

            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            SetParameter("MediaID", m_strMediaID);
            m_sqlCmd.CommandText = ""
                + "select nvl(MediaName,' ') as MediaName, "
                + "       nvl(External2ID,' ') as ExtMediaID, "
                + "       nvl(OutputCommandPlane,' ') as OutputCommandPlane, "
                + "       nvl(OutputCommandSpread,' ') as OutputCommandSpread, "
                + "       nvl(OutputCommandPlaneColor,' ') as OutputCommandPlaneColor, "
                + "       nvl(OutputCommandSpreadColor,' ') as OutputCommandSpreadColor,"
                + "       nvl(ProcessCount,4) as ProcessCount"
                + " from mMedia "
                + " where NewsID=:NewsID "
                + " and MediaID=:MediaID ";
            // The nvl defaults let each column be cast to string without null checks, and a null
            // ProcessCount reads as 4.
            m_sqlDR = m_sqlCmd.ExecuteReader();
            if (m_sqlDR.Read() == true)
            {
                m_strMediaName = ((string)m_sqlDR["MediaName"]).Trim();
                m_strExtMediaID = ((string)m_sqlDR["ExtMediaID"]).Trim();
                m_strOutputCommand = ((string)m_sqlDR["OutputCommandPlane"]).Trim();
                m_strOutputCommandSpread = ((string)m_sqlDR["OutputCommandSpread"]).Trim();
                m_strOutputCommandColor = ((string)m_sqlDR["OutputCommandPlaneColor"]).Trim();
                m_strOutputCommandSpreadColor = ((string)m_sqlDR["OutputCommandSpreadColor"]).Trim();
                m_nProcessCount = Convert.ToInt32(m_sqlDR["ProcessCount"].ToString());
            }
            else
            {
                // Response.End ends the request by aborting the thread, so nothing below runs with
                // the media fields unset.
                Response.Write("<br><font size='+1' color='red'><b>媒体マスターが使用できません</b></font><br>");
                Response.End();
            }
            m_sqlDR.Close();

            //
            // コマンドラインを作成
            //
            m_strOutputCommand = m_strOutputCommand.Replace("#MEDIA#", m_strMediaName);
            m_strOutputCommand = m_strOutputCommand.Replace("#MONTH#", m_strWEditMonth);
            m_strOutputCommand = m_strOutputCommand.Replace("#DAY#", m_strWEditDay);
            m_strOutputCommand = m_strOutputCommand.Replace("#EDITION#", m_strWEditionID);
            m_strOutputCommandSpread = m_strOutputCommandSpread.Replace("#MEDIA#", m_strMediaName);
            m_strOutputCommandSpread = m_strOutputCommandSpread.Replace("#MONTH#", m_strWEditMonth);
            m_strOutputCommandSpread = m_strOutputCommandSpread.Replace("#DAY#", m_strWEditDay);
            m_strOutputCommandSpread = m_strOutputCommandSpread.Replace("#EDITION#", m_strWEditionID);
            m_strOutputCommandColor = m_strOutputCommandColor.Replace("#MEDIA#", m_strMediaName);
            m_strOutputCommandColor = m_strOutputCommandColor.Replace("#MONTH#", m_strWEditMonth);
            m_strOutputCommandColor = m_strOutputCommandColor.Replace("#DAY#", m_strWEditDay);
            m_strOutputCommandColor = m_strOutputCommandColor.Replace("#EDITION#", m_strWEditionID);
            m_strOutputCommandSpreadColor = m_strOutputCommandSpreadColor.Replace("#MEDIA#", m_strMediaName);
            m_strOutputCommandSpreadColor = m_strOutputCommandSpreadColor.Replace("#MONTH#", m_strWEditMonth);
            m_strOutputCommandSpreadColor = m_strOutputCommandSpreadColor.Replace("#DAY#", m_strWEditDay);
            m_strOutputCommandSpreadColor = m_strOutputCommandSpreadColor.Replace("#EDITION#", m_strWEditionID);

            //
            // システム情報読み込み
            //
            m_strSystemRoot = GetProfileString("PELMERIOInfo", "SystemRoot");
            m_strEdiBatchPath = GetProfileString("SDIGIInfo", "EdiBatch");

            //
            // 送信装置情報
            //
            string strSQL = ""
                + "select nvl(t1.SendQueue,' ') SendQueue,"
                + "       nvl(t1.FTPServer,' ') FTPServer,"
                + "       nvl(t1.UserID,' ') UserID, "
                + "       nvl(t1.Password,' ') Password,"
                + "       nvl(t1.FolderColor,' ') FolderColor,"
                + "       nvl(t1.FolderMono,' ') FolderMono,"
                + "       nvl(t1.FolderSpot,' ') FolderSpot "
                + " from mDevice t1 "
                + " right join mNewsName t2 "
                + " on t1.NewsID = t2.NewsID "
                + " and t1.DeviceID = t2.DeviceID "
                + " where t1.NewsID = :NewsID ";
            // Only the first device row returned for the paper is read.
            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            m_sqlCmd.CommandText = strSQL;
            m_sqlDR = m_sqlCmd.ExecuteReader();
            if (m_sqlDR.Read() == true)
            {
                m_strSendQueue = ((string)m_sqlDR["SendQueue"]).Trim();
                m_strFTPServer = ((string)m_sqlDR["FTPServer"]).Trim();
                m_strFTPUserID = ((string)m_sqlDR["UserID"]).Trim();
                m_strFTPPassword = ((string)m_sqlDR["Password"]).Trim();
                m_strSubFolderColor = ((string)m_sqlDR["FolderColor"]).Trim();
                m_strSubFolderMono = ((string)m_sqlDR["FolderMono"]).Trim();
                m_strSubFolderSpot = ((string)m_sqlDR["FolderSpot"]).Trim();
            }
            else
            {
                Response.Write("<br><font size='+1' color='red'><b>出力装置が定義されていません</b></font><br>");
                Response.End();
            }
            m_sqlDR.Close();

            m_strSendQueue = m_strSendQueue.Replace("#ROOT#", m_strSystemRoot);

            // The per-edition parts of the batch save path are filled now, using the plain edit
            // month and day rather than the ToWide forms.
            m_strBatchSavePath = GetProfileString("BatchSavePath", "OutputPlane");
            m_strBatchSavePath = m_strBatchSavePath.Replace("#EDIBATCH#", m_strEdiBatchPath);
            m_strBatchSavePath = m_strBatchSavePath.Replace("#MEDIA#", m_strMediaName);
            m_strBatchSavePath = m_strBatchSavePath.Replace("#MONTH#", m_strNEditMonth);
            m_strBatchSavePath = m_strBatchSavePath.Replace("#DAY#", m_strNEditDay);

            //
            // 実行コマンドを取得
            //
            m_sqlCmd.Parameters.Clear();
            m_sqlCmd.CommandText = ""
                + "select ValueString from mSystemInfo "
                + " where SectionName='BatchJobInfo' "
                + " and EntryName='CommandLine' ";
            // Read without nvl or Trim, unlike GetProfileString, so the value is used exactly as
            // stored.
            m_strCommandLine = (string)m_sqlCmd.ExecuteScalar();

            //
            // EDI電送ディレクトリ取得
            // 
            m_sqlCmd.Parameters.Clear();
            m_sqlCmd.CommandText = ""
                + "select ValueString from mSystemInfo "
                + " where SectionName='SDIGIInfo' "
                + " and EntryName='EdiPSDir' ";
            // A null ValueString here makes EndsWith throw.
            m_strEdiPSDir = (string)m_sqlCmd.ExecuteScalar();
            if (m_strEdiPSDir.EndsWith("\\") == false)
                m_strEdiPSDir += "\\";

            m_strAFCQuePath = GetProfileString("BatchJobInfo", "CommandQueuePath");
            m_strAFCQuePath = m_strAFCQuePath.Replace("#ROOT#", m_strSystemRoot);
            if (m_strAFCQuePath.EndsWith("\\") == false)
                m_strAFCQuePath += "\\";

            //
            // ページ出力
            //
            string strMarker = Request["Marker"];
            string[] aryMarker1;
            string[] aryMarker2;

            // Marker is a comma list of entries shaped page:process:genre:colour:style. Empty
            // entries, such as one after a trailing comma, are skipped. An entry with fewer than
            // five fields throws IndexOutOfRangeException, and a missing Marker makes Split throw.
            aryMarker1 = strMarker.Split(',');
            foreach (string strMarker2 in aryMarker1)
            {
                if (strMarker2 != "")
                {
                    aryMarker2 = strMarker2.Split(':');
                    Output(aryMarker2[0], aryMarker2[1], aryMarker2[2], aryMarker2[3], aryMarker2[4]);
                }
            }

            //
            // コンテキストを作成
            //
            CreateContentsInfo();
        }

        /// <summary>
        /// Handles one marker entry: it checks the page, picks and fills a template, and saves it
        /// as a uniquely named Shift_JIS batch file. It then writes and queues a send request
        /// naming that batch and the PS file, and sets the page status. A failed check ends the
        /// whole response, so later markers and CreateContentsInfo do not run.
        /// </summary>
        private void Output(string p_strPageID, string p_strProcessID, string p_strGenreName, string p_strColorType, string p_strStyleID)
        {
            string strPSFile = "";
            string strTempFile = "";
            string strTempFileLocal = "";
            string strCommand = "";
            string strCMDLine = "";
            StreamWriter swForWrite;

            // 頁・工程・面名はこの紙面のもの、色は C, M, Y, K の組み合わせに限る（コマンドとファイル名に入るため）
            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            SetParameter("MediaID", m_strMediaID);
            SetParameter("NewsDate", m_strEditDate);
            SetParameter("SectionID", m_strSectionID);
            SetParameter("EditionID", m_strEditionID);
            SetParameter("PageID", p_strPageID);
            SetParameter("ProcessID", p_strProcessID);
            SetParameter("GenreName", p_strGenreName);
            m_sqlCmd.CommandText = ""
                + "select count(*) from tPages t1, mGenre t2 "
                + " where t1.NewsID=:NewsID "
                + " and t1.MediaID=:MediaID "
                + " and t1.NewsDate=:NewsDate "
                + " and t1.SectionID=:SectionID "
                + " and t1.EditionID=:EditionID "
                + " and t1.PageID=:PageID "
                + " and t1.ProcessID=:ProcessID "
                + " and t2.NewsID=t1.NewsID and t2.MediaID=t1.MediaID and t2.GenreID=t1.GenreID "
                + " and t2.GenreName=:GenreName ";
            // Trimming C, M, Y and K from both ends leaves an empty string only when the colour
            // uses just those letters. For example, "CMYK" or "K" pass, "KR" leaves "R" and fails,
            // and an empty colour passes as well.
            if (Convert.ToInt32(m_sqlCmd.ExecuteScalar()) == 0 || p_strColorType.Trim("CMYK".ToCharArray()) != "")
            {
                Response.Write("パラメータが正しくありません。<br>");
                Response.End();
            }

            // ファイル名
            strPSFile = m_strExtMediaID + "_" + p_strProcessID + "_" + m_strNMonth + m_strNDay + "_" + m_strEditionID
                + "_" + p_strPageID.Trim().PadLeft(3,'0') + "-面.PS";

            // テンポラリファイル
            strTempFileLocal = Path.GetTempFileName();

            // コマンドライン
            if (  p_strStyleID == Constants.IDN_STYLECODE_SPREAD_A
                || p_strStyleID == Constants.IDN_STYLECODE_SPREAD_B
                || p_strStyleID == Constants.IDN_STYLECODE_SPREAD_C
                )
            {
                // Only "K" selects the monochrome template; every other colour, including partial
                // sets and the empty string, gets the colour template.
                if (p_strColorType.Trim() == "K")
                    strCommand = m_strOutputCommandSpread;
                else
                    strCommand = m_strOutputCommandSpreadColor;
            }
            else
            {
                if (p_strColorType.Trim() == "K")
                    strCommand = m_strOutputCommand;
                else
                    strCommand = m_strOutputCommandColor;
            }

            strCommand = strCommand.Replace("#GENRE#", p_strGenreName.Trim());
            // strPSFile has no directory part, so GetFileName returns it unchanged. It uses the
            // paper-date month and day and the page zero-padded to three digits, e.g. page "7"
            // becomes "007".
            strCommand = strCommand.Replace("#FILE#", Path.GetFileName(strPSFile));
            strCommand = strCommand.Replace("#COLOR#", p_strColorType);
            // The page gets a leading "0" before ToWide, e.g. "12" becomes "012" and "7" becomes
            // "07", unlike the three-digit padding in the file name.
            strCommand = strCommand.Replace("#PAGE#", Common.ToWide("0" + p_strPageID));
            strCommand = strCommand.Replace("#PROCESS#", Common.ToWide(p_strProcessID));

            // コマンドライン出力
            swForWrite = new StreamWriter(strTempFileLocal, false, Encoding.GetEncoding("Shift_JIS"));
            // The command is written in Shift_JIS to a local temp file, which is closed before
            // being copied to the save path.
            swForWrite.WriteLine(strCommand);
            swForWrite.Close();

            // バッチファイル
            strTempFile = m_strBatchSavePath;
            strTempFile = strTempFile.Replace("#GENRE#", p_strGenreName.Trim());
            strTempFile = strTempFile.Replace("#COLOR#", p_strColorType);
            strTempFile = strTempFile.Replace("#PROCESS#", p_strProcessID);
            // The temp file's base name is inserted before the extension so each call gets its own
            // batch name, e.g. out.bat with temp file tmp1A2.tmp becomes out(tmp1A2).bat.
            strTempFile = Path.ChangeExtension(strTempFile, null) + "(" + Path.GetFileNameWithoutExtension(strTempFileLocal) + ")" + Path.GetExtension(strTempFile);
            // An existing file of the same name is overwritten, and the local temp file is deleted
            // afterwards.
            File.Copy(strTempFileLocal, strTempFile, true);
            File.Delete(strTempFileLocal);

            // 実行コマンドライン
            strCMDLine = m_strCommandLine;
            // Only the batch file's name, without its directory, goes into the command line.
            strCMDLine = strCMDLine.Replace("#BATCHFILE#", Path.GetFileName(strTempFile));

            // 電送依頼ファイル
            strTempFileLocal = Path.GetTempFileName();

            // The send request is written as bracketed sections of key=value lines. CommandInfo
            // holds the command to run, the index section identifies the page, SendInfo names the
            // PS file and the target server with its credentials, and QueueInfo names the send
            // queue.
            swForWrite = new StreamWriter(strTempFileLocal, false, Encoding.GetEncoding("Shift_JIS"));
            swForWrite.WriteLine("[CommandInfo]");
            swForWrite.WriteLine("Type=2");
            swForWrite.WriteLine("Run=" + strCMDLine);

            swForWrite.WriteLine("[PELMERIOIndex]");
            swForWrite.WriteLine("NewsID=" + m_strNewsID);
            swForWrite.WriteLine("MediaID=" + m_strMediaID);
            swForWrite.WriteLine("NewsDate=" + m_strEditDate);
            swForWrite.WriteLine("SectionID=" + m_strSectionID);
            swForWrite.WriteLine("EditionID=" + m_strEditionID);
            swForWrite.WriteLine("PageID=" + p_strPageID);
            swForWrite.WriteLine("ProcessID=" + p_strProcessID);
            // An empty colour, which passes the check above, is written as a fixed placeholder
            // text.
            if (p_strColorType != "")
                swForWrite.WriteLine("Color=" + p_strColorType);
            else
                swForWrite.WriteLine("Color=不明");

            swForWrite.WriteLine("[SendInfo]");
            // SourceFile expects the PS file in the EDI PS directory under the same name as
            // FileName.
            swForWrite.WriteLine("SourceFile=" + m_strEdiPSDir + Path.GetFileName(strPSFile));
            swForWrite.WriteLine("Server=" + m_strFTPServer);
            swForWrite.WriteLine("UserID=" + m_strFTPUserID);
            swForWrite.WriteLine("Password=" + m_strFTPPassword);
            // The subfolder depends on the exact colour string: "K" gives the mono folder, "CMYK"
            // the colour folder, and any other combination, such as "CM" or "Y", the spot folder.
            if (p_strColorType == "K")
                swForWrite.WriteLine("SubFolder=" + m_strSubFolderMono);
            else if (p_strColorType == "CMYK")
                swForWrite.WriteLine("SubFolder=" + m_strSubFolderColor);
            else
                swForWrite.WriteLine("SubFolder=" + m_strSubFolderSpot);
            swForWrite.WriteLine("FileName=" + strPSFile);

            swForWrite.WriteLine("[QueueInfo]");
            swForWrite.WriteLine("SendQueue=" + m_strSendQueue);

            swForWrite.Close();

            //
            // ファイルコピー
            //
            File.Copy(strTempFileLocal, m_strAFCQuePath + Path.GetFileName(strTempFileLocal), true);

            File.Delete(strTempFileLocal);

            //
            // ページステータス更新
            //
            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            SetParameter("MediaID", m_strMediaID);
            SetParameter("NewsDate", m_strEditDate);
            SetParameter("SectionID", m_strSectionID);
            SetParameter("EditionID", m_strEditionID);
            SetParameter("PageID", p_strPageID);
            SetParameter("ProcessID", p_strProcessID);
            // Only this page and process are updated, and the status value and time go into the K
            // columns whatever the colour.
            m_sqlCmd.CommandText = ""
                + "update tPages "
                + " set CTPOutStatK='7', CTPOutTimeK=sysdate "
                + " where NewsID=:NewsID "
                + " and MediaID=:MediaID "
                + " and NewsDate=:NewsDate "
                + " and SectionID=:SectionID "
                + " and EditionID=:EditionID "
                + " and PageID=:PageID "
                + " and ProcessID=:ProcessID ";
            m_sqlCmd.ExecuteNonQuery();
        }

        /// <summary>
        /// システム情報を取得
        /// </summary>
        /// <param name="p_strSection"></param>
        /// <param name="p_strEntry"></param>
        /// <returns></returns>
        private string GetProfileString(string p_strSection, string p_strEntry)
        {
            // Reads one ValueString from mSystemInfo by section and entry; nvl plus Trim turn a
            // null value into an empty string. A missing row makes ExecuteScalar return null, and
            // Trim then throws. The call replaces the shared command's parameters, so callers bind
            // their own afterwards.
            string strSQL;

            strSQL = " select nvl(ValueString,' ') "
                    + " from mSystemInfo "
                    + " where SectionName = :Section "
                    + " and EntryName = :Entry ";
            m_sqlCmd.Parameters.Clear();
            SetParameter("Section", p_strSection);
            SetParameter("Entry", p_strEntry);
            m_sqlCmd.CommandText = strSQL;

            return ((string)m_sqlCmd.ExecuteScalar()).Trim();
        }

        /// <summary>
        /// スカラー値を返すSQLを実行します
        /// </summary>
        /// <param name="p_strSQL"></param>
        /// <returns></returns>
        private object GetSQLScalar(string p_strSQL)
        {
            // Runs SQL text with no bind variables on the shared command and returns the first
            // column of the first row, or null when there is no row.
            m_sqlCmd.Parameters.Clear();
            m_sqlCmd.CommandText = p_strSQL;
            object objReturn = m_sqlCmd.ExecuteScalar();

            return objReturn;
        }

        /// <summary>
        /// バインド変数を追加します
        /// </summary>
        /// <param name="p_strName"></param>
        /// <param name="p_strValue"></param>
        private void SetParameter(string p_strName, string p_strValue)
        {
            // Appends a Char bind variable to the shared command, binding null as DBNull so the
            // query sees SQL NULL; callers clear Parameters before the first call for each query.
            OracleParameter prmValue = m_sqlCmd.Parameters.Add(p_strName, OracleType.Char);
            prmValue.Value = (p_strValue == null) ? (object)DBNull.Value : p_strValue;
        }

        /// <summary>
        /// Writes a Shift_JIS listing of the edition's pages for one chosen process: a header line
        /// with the edit date and media name, then one line per page row from two unioned queries.
        /// It reuses the shared command and reader, and replaces any earlier file for the same
        /// media, date and section.
        /// </summary>
        private void CreateContentsInfo()
        {
            //=========================================
            // 本文ファイルを作成
            //=========================================
            string strProcessID =
                Constants.PROCESSID.Substring(m_nProcessCount - 1, 1);
            // strProcessID is the character at position ProcessCount-1 of Constants.PROCESSID,
            // e.g. the default 4 picks the fourth character, and 0 or a count past its length
            // throws. This query takes each page that has a row for that process and returns the
            // row for the page's own process, or for ReferProcessID when set; its PageID2 starts
            // with '0'.
            string strSQL1 =
                  "select t1.PageID as PageID,('0' || t1.PageID) as PageID2,t1.ProcessID as ProcessID,t1.GenreID as GenreID,t1.StyleID as StyleID,t3.GenreName as GenreName "
                + "from tPages t1,tPages t2,mGenre t3 "
                + "where t1.NewsID=:NewsID "
                + "and t1.MediaID=:MediaID "
                + "and t1.NewsDate=:NewsDate "
                + "and t1.SectionID=:SectionID "
                + "and t1.EditionID=:EditionID "
                + "and (\t(rtrim(t2.ReferProcessID) is null  and t1.ProcessID=t2.ProcessID ) "
                + "or (rtrim(t2.ReferProcessID) is not null and t1.ProcessID=t2.ReferProcessID ) ) "
                + "and t2.NewsID=t1.NewsID and t2.MediaID=t1.MediaID and t2.NewsDate=t1.NewsDate "
                + "and t2.SectionID=t1.SectionID and t2.EditionID=t1.EditionID and t2.PageID=t1.PageID and t2.ProcessID=:ProcessID "
                + "and t3.NewsID=t1.NewsID and t3.MediaID=t1.MediaID and t3.GenreID=t1.GenreID ";
            // Genres that already appear among the first query's pages.
            string strSQL21 =
                  "select t1.GenreID "
                + "from tPages t1,tPages t2 "
                + "where t1.NewsID=:NewsID "
                + "and t1.MediaID=:MediaID "
                + "and t1.NewsDate=:NewsDate "
                + "and t1.SectionID=:SectionID "
                + "and t1.EditionID=:EditionID "
                + "and ( (rtrim(t2.ReferProcessID) is null and t1.ProcessID=t2.ProcessID ) "
                + "or (rtrim(t2.ReferProcessID) is not null and t1.ProcessID=t2.ReferProcessID ) ) "
                + "and t2.NewsID=t1.NewsID and t2.MediaID=t1.MediaID and t2.NewsDate=t1.NewsDate "
                + "and t2.SectionID=t1.SectionID and t2.EditionID=t1.EditionID and t2.PageID=t1.PageID and t2.ProcessID=:ProcessID ";
            // For each genre with no page in the first query, the highest ProcessID among its rows
            // without a ReferProcessID.
            string strSQL22 =
                  "select max(t1.ProcessID) as ProcessID,t1.GenreID as GenreID "
                + "from tPages t1 "
                + "where t1.NewsID=:NewsID "
                + "and t1.MediaID=:MediaID "
                + "and t1.NewsDate=:NewsDate "
                + "and t1.SectionID=:SectionID "
                + "and t1.EditionID=:EditionID "
                + "and rtrim(t1.ReferProcessID) is null "
                + "and t1.GenreID not in ( " + strSQL21 + ") "
                + "group by t1.GenreID ";
            // Pages of those remaining genres at that process, with PageID2 starting with '1'.
            string strSQL2 =
                  "select t1.PageID as PageID,('1' || t1.PageID) as PageID2,t1.ProcessID as ProcessID,t1.GenreID as GenreID,t1.StyleID as StyleID,t3.GenreName as GenreName "
                + "from tPages t1,mGenre t3, ( " + strSQL22 + ") t2 "
                + "where t1.NewsID=:NewsID "
                + "and t1.MediaID=:MediaID "
                + "and t1.NewsDate=:NewsDate "
                + "and t1.SectionID=:SectionID "
                + "and t1.EditionID=:EditionID "
                + "and t1.ProcessID=t2.ProcessID and t1.GenreID=t2.GenreID "
                + "and t3.NewsID=t1.NewsID and t3.MediaID=t1.MediaID and t3.GenreID=t1.GenreID ";
            // UNION drops duplicate rows, and ordering by the second column, PageID2, puts all
            // first-query pages before the fallback pages, each group in string order of PageID.
            string strSQL = strSQL1 + " union " + strSQL2 + " order by 2 ";

            // The OrderFilePath setting is a directory, created if missing. The file name is DB_,
            // then the media name, the edit date as yyyyMMdd, an underscore and the section ID,
            // e.g. media M and section 01 give DB_M<yyyyMMdd>_01.txt.
            string strContentsFile = GetProfileString("ContextExtract", "OrderFilePath");
            if (Directory.Exists(strContentsFile) == false)
                Directory.CreateDirectory(strContentsFile);
            if (strContentsFile.EndsWith("\\") == false) strContentsFile += "\\";
            strContentsFile = strContentsFile + "DB_" + m_strMediaName + m_dtEditDate.ToString("yyyyMMdd") + "_" + m_strSectionID + ".txt";
            // With append false, a rerun for the same media, date and section replaces the file.
            StreamWriter swForWrite = new StreamWriter(strContentsFile, false, Encoding.GetEncoding("Shift_JIS"));

            string strHeader = m_dtEditDate.ToString("yyyyMMdd") + ":" + m_strMediaName;
            swForWrite.WriteLine(strHeader);


            m_sqlCmd.Parameters.Clear();
            SetParameter("NewsID", m_strNewsID);
            SetParameter("MediaID", m_strMediaID);
            SetParameter("NewsDate", m_strEditDate);
            SetParameter("SectionID", m_strSectionID);
            SetParameter("EditionID", m_strEditionID);
            SetParameter("ProcessID", strProcessID);
            m_sqlCmd.CommandText = strSQL;
            m_sqlDR = m_sqlCmd.ExecuteReader();
            int nPage = 0;
            // The edition is zero-padded to three digits, e.g. 3 becomes 003, and a ToWide form
            // followed by a fixed suffix is used inside each page line.
            string strEditionID = Convert.ToInt32(m_strEditionID).ToString("000");
            string strWEdition = Common.ToWide(Convert.ToInt32(m_strEditionID).ToString("0")) + "版";
            while (m_sqlDR.Read())
            {
                // nPage counts every row before the skip below, so a skipped spread page leaves a
                // gap in the sequence numbers.
                nPage++;
                // 見開きの場合は左頁を出力しない
                bool bSukasiC = Common.IsSpread((string)m_sqlDR["StyleID"]);
                // PageID must be numeric or Convert throws; for spreads only even pages are
                // written, e.g. pages 4 and 5 of a spread yield a line for page 4 alone.
                int nPageID = Convert.ToInt32((string)m_sqlDR["PageID"]);
                if (bSukasiC == true && nPageID % 2 != 0)
                {
                    continue;
                }

                String strGenreName = ((string)m_sqlDR["GenreName"]).Trim();
                // strLayPage joins the three-digit page with its suffix, the genre name, the
                // process and the edition; it appears twice in the line, inside strKName and again
                // after it.
                String strLayPage = "／" + Common.ToWide(nPageID.ToString("000面")) + "："
                                                + strGenreName + "：" + Common.ToWide(((string)m_sqlDR["ProcessID"]).Trim()) + strWEdition;
                String strKName = "／" + m_strMediaName + "／" + Common.ToWide(m_dtEditDate.ToString("MM月dd日")) + "／" + strGenreName + strLayPage + ":";
                // Colon-separated fields follow the name part and layout part: the three-digit
                // sequence number, a fixed 001, the genre name, the three-digit edition, a fixed
                // 1, and finally 1 for a spread page or 0 otherwise.
                strHeader = strKName;
                strHeader = strHeader + strLayPage + "／:";
                strHeader = strHeader + nPage.ToString("000:");
                strHeader = strHeader + "001:";
                strHeader = strHeader + strGenreName + ":";
                strHeader = strHeader + strEditionID + ":";
                strHeader = strHeader + "1:";
                if (bSukasiC == true)
                    strHeader = strHeader + "1";
                else
                    strHeader = strHeader + "0";

                swForWrite.WriteLine(strHeader);
            }
            m_sqlDR.Close();

            swForWrite.Close();
        }

        private void Page_Unload(object sender, System.EventArgs e)
        {
            // Closes the connection opened in Page_Load; InitializeComponent wires this handler to
            // Unload.
            m_sqlConn.Close();
        }

        /// <summary>
        /// デザイナーサポートに必要なメソッドです。
        /// このメソッドの内容はデザイナーで変更しないでください。
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // InitializeComponent attaches Page_Load and Page_Unload before the base OnInit runs.
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// デザイナーのサポートに必要なメソッドです。
        /// このメソッドの内容はデザイナーで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
            this.Unload += new System.EventHandler(this.Page_Unload);
        }
    }
}
