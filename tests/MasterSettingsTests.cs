/*
 * Covers the master menu, the lock list, the newspaper-setting popups and the file dialog through
 * an admin session. Each popup is read to compare its fields with mSystemInfo, then posted with
 * new values for newspaper '91' and checked in the database. The mSystemInfo rows are shared by
 * the whole site, so their values are saved first and written back in a finally block, together
 * with removal of the '91' newspaper and device rows. Before every save MakeNews91 locks newspaper
 * '91' again, since each successful save is expected to clear the lock.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace PELMERIO.Tests
{
	// マスタ管理: Master/mMenu.aspx, mLockInfo, the newspaper-setting popups (mNewsName/*) and DLG/OpenFILE.
	// Own data: MediaID '91', NewsID '91' (mNewsName / mDevice rows, removed again), users t9_*, files under <SystemRoot>t9/
	public class MasterSettingsTests
	{
		static string Value(string html, string name)
		{
			// Finds an input by name whose value attribute follows in the same tag; the value is
			// HTML-decoded, so &amp; compares as &.
			var m = Regex.Match(html, "name=\"" + name + "\"[^>]*value=\"([^\"]*)\"");
			Assert.True(m.Success, name + " not in the page");
			return WebUtility.HtmlDecode(m.Groups[1].Value);
		}

		/// <summary>
		/// Recreates newspaper '91' locked by the given user at the current time; the saves below
		/// are expected to clear LockUser.
		/// </summary>
		static void MakeNews91(string lockUser)
		{
			Site.Exec("delete from mNewsName where NewsID='91'");
			Site.Exec("insert into mNewsName (NewsID,NewsName,LockUser,LockTime,LockAddr) values ('91','t9新聞',@p0,now(),'127.0.0.9')", lockUser);
		}

		[Fact]
		public void MasterMenuReachesEveryScreenAndLockListShowsTheLocks()
		{
			var site = new Site();
			Assert.Contains("href=\"Master/mMenu.aspx\"", site.Post("MainMenu.aspx", "UserID", "admin", "Password", "admin"));
			string menu = site.Get("Master/mMenu.aspx");
			Assert.Contains("function goBack()", menu);
			// The setting popups are opened through the openSetting script, not through plain
			// links.
			foreach (string page in new[] { "mNewsName", "mEdigazou", "mEdibatch", "mServer", "mTrigger", "mScheduleSendInfo" })
				Assert.Contains("openSetting('mNewsName/" + page + ".aspx')", menu);
			// Every anchor whose href begins with m, decoded so query strings compare as plain
			// text.
			var links = Regex.Matches(menu, "<a href=\"(m[^\"]*)\"").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToList();
			foreach (string screen in new[] { "mMedia/mMedia.aspx", "mStyle/mStyle.aspx", "mGenre/mGenreMedia.aspx", "mColor/mColor.aspx",
				"mPattern/mPatternMedia.aspx", "mRegion/mRegionMedia.aspx", "mCalendar/mCalendarMedia.aspx", "mUsers.aspx", "mLockInfo/mLockInfo.aspx" })
			{
				// Single fails the test when a screen has no link or more than one, whatever the
				// query string.
				string link = links.Single(l => l.Split('?')[0] == screen);
				site.Get("Master/" + link);
				Assert.True(site.Status == HttpStatusCode.OK, link + ": " + site.Status);
			}

			// one lock of each kind, on media '91'
			Site.Exec("delete from mMedia where NewsID='01' and MediaID='91'");
			Site.Exec("insert into mMedia (NewsID,MediaID,MediaName) values ('01','91','T9媒体')");
			Site.Exec("delete from mGenre where NewsID='01' and MediaID='91'");
			Site.Exec("insert into mGenre (NewsID,MediaID,GenreID,GenreName) values ('01','91','901','T9面')");
			Site.Exec("delete from tSchedule where NewsID='01' and MediaID='91'");
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID,LockUser,LockTime,LockAddr) values ('01','91','2091-09-01','02','01','t9_s',now(),'127.0.0.9')");
			Site.Exec("delete from tPages where NewsID='01' and MediaID='91'");
			Site.Exec("insert into tPages (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,GenreID,LockUser,LockTime,LockAddr) values ('01','91','2091-09-01','02','01','03','901','t9_p',now(),'127.0.0.9')");
			Site.Exec("delete from tNotice where NewsDate='2091-09-01'");
			Site.Exec("insert into tNotice (NewsDate,LockUser,LockTime,LockAddr) values ('2091-09-01','t9_n',now(),'127.0.0.9')");
			MakeNews91("t9_m");
			try
			{
				string html = site.Get("Master/mLockInfo/mLockInfo.aspx");
				// A master lock row shows user, address, a lock time of any text, the lock kind
				// and the newspaper ID.
				Assert.Matches("<td>t9_m</td><td>127.0.0.9</td><td>[^<]+</td><td>マスターメンテナンス</td><td>91</td>", html);
				Assert.Contains("<td>t9_s</td><td>127.0.0.9</td>", html);
				// A schedule lock has empty page and genre columns; the page lock below fills
				// them, with the genre name looked up for 901.
				Assert.Contains("<td>面建て</td><td>01</td><td>T9媒体</td><td>2091/09/01</td><td>02</td><td>01</td><td></td><td></td></tr>", html);
				Assert.Contains("<td>広告情報入力</td><td>01</td><td>T9媒体</td><td>2091/09/01</td><td>02</td><td>01</td><td>03</td><td>T9面</td></tr>", html);
				Assert.Contains("<td>t9_n</td><td>127.0.0.9</td>", html);
				Assert.Contains("<td>連絡事項入力</td><td></td><td></td><td>2091/09/01</td>", html);
			}
			finally
			{
				// Only the newspaper row is removed here; the other '91' rows are deleted at the
				// start of the next run.
				Site.Exec("delete from mNewsName where NewsID='91'");
			}
		}

		// popup -> (field, mSystemInfo section, entry)
		static readonly (string Page, string Field, string Section, string Entry)[] Settings =
		{
			("mEdigazou", "txtBottomPath", "ImagePath", "BottomAdvert"),
			("mEdigazou", "txtInnerPath", "ImagePath", "InnerAdvert"),
			("mEdibatch", "txtQuePath", "BatchJobInfo", "CommandQueuePath"),
			("mEdibatch", "txtCommandLine", "BatchJobInfo", "CommandLine"),
			("mEdibatch", "txtCreateDocG", "SDIGICommand", "CreateDocumentGroup"),
			("mEdibatch", "txtCopyDoc", "SDIGICommand", "CopyDocument"),
			("mEdibatch", "txtRenameNews", "SDIGICommand", "RenameNews"),
			("mEdibatch", "txtLoadMarginTrg", "SDIGICommand", "LoadMarginTrigger"),
			("mEdibatch", "txtLoadGuideTrg", "SDIGICommand", "LoadGuidelineTrigger"),
			("mEdibatch", "txtCreateBasisBat", "BatchSavePath", "CreateBasis"),
			("mEdibatch", "txtOutputBat", "BatchSavePath", "OutputPlane"),
			("mServer", "txtEdiText", "SDIGIInfo", "EdiText"),
			("mServer", "txtEdiBatch", "SDIGIInfo", "EdiBatch"),
			("mServer", "txtEdiPSDir", "SDIGIInfo", "EdiPSDir"),
			("mServer", "txtEdiGazou", "SDIGIInfo", "EdiGazou"),
			("mServer", "txtEdiRoot", "SDIGIInfo", "EdiRoot"),
			("mServer", "txtRoot", "PELMERIOInfo", "SystemRoot"),
			("mServer", "txtContents", "ContextExtract", "OrderFilePath"),
			("mTrigger", "txtMarginPath", "TriggerSavePath", "Margin"),
			("mTrigger", "txtGuidePath", "TriggerSavePath", "Guideline"),
			("mTrigger", "txtDateNMTable", "TriggerNMTablePath", "DateNM"),
			("mTrigger", "txtPageNMTable", "TriggerNMTablePath", "PageNM"),
			("mScheduleSendInfo", "txtFileQue", "ScheduleSendInfo", "ScheduleQueue"),
			("mScheduleSendInfo", "txtQuePath", "ScheduleSendInfo", "SendQueuePath"),
			("mScheduleSendInfo", "txtFileName", "ScheduleSendInfo", "SendFileName"),
			("mScheduleSendInfo", "txtFTPServer", "ScheduleSendInfo", "FTPServer"),
			("mScheduleSendInfo", "txtUserID", "ScheduleSendInfo", "UserID"),
			("mScheduleSendInfo", "txtPassword", "ScheduleSendInfo", "Password"),
			("mScheduleSendInfo", "txtSubFolder", "ScheduleSendInfo", "SubFolder"),
		};

		/// <summary>
		/// The schedule-send popup shows one group per device, each field named with the device
		/// number appended; posting f[3..] as the value (txtDeviceName2 becomes DeviceName2) lets
		/// the stored row show which field landed where.
		/// </summary>
		static readonly string[] DeviceFields = { "txtDeviceName", "txtPSSendQueue", "txtPSServer", "txtPSUserID", "txtPSPassword",
			"txtSubFolderColor", "txtSubFolderMono", "txtSubFolderSpot" };

		[Fact]
		public void NewspaperSettingsShowAndSaveTheirValues()
		{
			var site = Site.Admin();
			// the settings rows are shared: keep them and put them back
			var saved = Settings.ToDictionary(s => s.Field + "@" + s.Page, s => Site.SystemInfo(s.Section, s.Entry));
			Site.Exec("delete from mDevice where NewsID='91'");
			// Two devices are inserted with positional values so the popup has two field groups to
			// show.
			Site.Exec("insert into mDevice values ('91','01','T9装置1','q1','h1','u1','p1','c1','m1','s1'),('91','02','T9装置2','q2','h2','u2','p2','c2','m2','s2')");
			try
			{
				// mNewsName shows paper '01' and saves the paper it is posted (NID)
				string html = site.Get("Master/mNewsName/mNewsName.aspx");
				var news = Site.Rows("select NewsName, DeviceID, DateType from mNewsName where NewsID='01'")[0];
				Assert.Equal(news[0], Value(html, "NewsName"));
				Assert.Contains("<option value=\"" + news[1] + "\" selected>", html);
				Assert.Equal(news[2], Value(html, "DateType"));
				MakeNews91("t9_m");
				// The save must go to the newspaper named by NID, not to paper '01' shown above.
				html = site.Post("Master/mNewsName/mNewsName.aspx", "ACT", "ENT", "NID", "91", "NewsName", "T9日報", "DeviceID", "02", "DateType", "02");
				Assert.Contains("window.opener.goBack();window.close();", html);
				// Saving also clears LockUser.
				Assert.Equal(new[] { "T9日報", "02", "02", null }, Site.Rows("select NewsName, DeviceID, DateType, LockUser from mNewsName where NewsID='91'")[0]);

				foreach (var page in Settings.GroupBy(s => s.Page))
				{
					string url = "Master/mNewsName/" + page.Key + ".aspx";
					html = site.Get(url + "?NID=91");
					foreach (var s in page)
						Assert.Equal(saved[s.Field + "@" + s.Page].Trim(), Value(html, s.Field));
					var fields = new List<string> { "ACT", "ENT", "NID", "91" };
					foreach (var s in page)
						fields.AddRange(new[] { s.Field, "t9 " + s.Field + " 値" });
					if (page.Key == "mScheduleSendInfo")
					{
						Assert.Equal("T9装置1", Value(html, "txtDeviceName1"));
						Assert.Equal("s2", Value(html, "txtSubFolderSpot2"));
						foreach (string n in new[] { "1", "2" })
							foreach (string f in DeviceFields)
								fields.AddRange(new[] { f + n, f[3..] + n });
					}
					// Locking again before each save makes the cleared lock checked below the work
					// of this save.
					MakeNews91("t9_m");
					html = site.Post(url, fields.ToArray());
					Assert.Contains("window.opener.goBack();window.close();", html);
					foreach (var s in page)
						Assert.Equal("t9 " + s.Field + " 値", Site.SystemInfo(s.Section, s.Entry));
					Assert.Null(Site.Rows("select LockUser from mNewsName where NewsID='91'")[0][0]);
				}
				// Device 02's row must hold the posted values in column order, which proves each
				// numbered field reached its own device.
				Assert.Equal(new[] { "91", "02", "DeviceName2", "PSSendQueue2", "PSServer2", "PSUserID2", "PSPassword2", "SubFolderColor2", "SubFolderMono2", "SubFolderSpot2" },
					Site.Rows("select * from mDevice where NewsID='91' and DeviceID='02'")[0]);
			}
			finally
			{
				// Restores every shared setting, even when an assertion above failed.
				foreach (var s in Settings)
					Site.Exec("update mSystemInfo set ValueString=@p0 where SectionName=@p1 and EntryName=@p2", saved[s.Field + "@" + s.Page], s.Section, s.Entry);
				Site.Exec("delete from mDevice where NewsID='91'");
				Site.Exec("delete from mNewsName where NewsID='91'");
			}
		}

		[Fact]
		public void OpenFileShowsAServerFileAndOverwritesIt()
		{
			// Code page 932 is Shift_JIS, the encoding the server files are read and written in.
			Encoding sjis = CodePagesEncodingProvider.Instance.GetEncoding(932);
			string root = Site.SystemInfo("PELMERIOInfo", "SystemRoot").Trim();
			string path = Path.Combine(root, "t9", "open.txt");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			// The file holds a #MONTH# token, an empty line and markup, each checked in the
			// dialog's output.
			File.WriteAllText(path, "日付表 #MONTH#\n\n2行目 <b>\n", sjis);

			var site = Site.Admin();
			// #ROOT# is expected to resolve to SystemRoot; the textarea shows CRLF line ends, no
			// empty line, no trailing newline, escaped markup and #MONTH# untouched.
			string html = site.Get("DLG/OpenFILE.aspx?Name=TRG&TRG=" + Uri.EscapeDataString("#ROOT#t9/open.txt"));
			Assert.Contains("<textarea name=\"txtTRG\" rows=\"20\" cols=\"80\">日付表 #MONTH#\r\n2行目 &lt;b&gt;</textarea>", html);
			// The hidden Path field carries the resolved path back for the save.
			Assert.Equal(path, Value(html, "Path"));

			// The posted text is written as it stands, CRLF included.
			html = site.Post("DLG/OpenFILE.aspx", "ACT", "ENT", "Path", path, "txtTRG", "新しい表\r\n3行目");
			Assert.Contains("window.close();", html);
			Assert.Equal("新しい表\r\n3行目", Site.ReadSjis(path));

			// a missing file's name goes into the alert as a script string
			html = site.Get("DLG/OpenFILE.aspx?Name=TRG&TRG=" + Uri.EscapeDataString("#ROOT#t9/today's.txt"));
			Assert.Contains("alert('指定されたファイル(today\\u0027s.txt)は存在しません。')", html);
		}
	}
}
