/*
 * Sets up media '31' with two page-building users. It then drives the schedule list, the lock
 * page, the page list and the page save against tSchedule, tPages and the send folders. The lock
 * page, called with ACT=OPEN or ACT=CLOSE on the Lock URL, sets or clears tSchedule.LockUser. The
 * other pages are checked to respect that lock, and so is a lock held on a page or on the
 * newspaper master. Every test calls MakeMedia first, so each starts from the same master rows,
 * with no schedule or pages.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// 面構成: ScheduleList (L/R) -> PageWait -> PageList (L/R, PatternLoadDLG) -> PageEntry, on media '31', dates in 2031
	public class ScheduleTests
	{
		const string Criteria = "NewsID=01&MediaID=31&DateType=3&DateBegin=2031/03/01&DateEnd=2031/03/07";
		const string Lock = "Schedule/PageWait.aspx?NID=01&MID=31&NDT=2031/03/02&SID=01&EID=01&" + Criteria;

		// media '31' (a copy of '01' with two processes) with its styles and genres, users t3_a and t3_b, no issues yet
		static void MakeMedia()
		{
			// Clears the tables that hold media '31' data before the media is copied again.
			foreach (string t in new[] { "tPages", "tSchedule", "mPattern", "mPatternName", "mGenre", "mStyle", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID='31'");
			Site.CopyMedia("31", "T3夕刊");
			// ProcessCount=2 gives every page an A and a B row; External2ID 'T3' becomes the media
			// id and the file name prefix in the send files.
			Site.Exec("update mMedia set ProcessCount=2, External2ID='T3' where NewsID='01' and MediaID='31'");
			Site.Exec("insert into mStyle (NewsID,MediaID,StyleID,StyleName,ExternalID) select NewsID,'31',StyleID,StyleName,ExternalID from mStyle where NewsID='01' and MediaID='01'");
			Site.Exec("insert into mGenre (NewsID,MediaID,GenreID,GenreName) values ('01','31','001','一面'),('01','31','002','経済'),('01','31','003','社会')");
			Site.Exec("delete from mUsers where UserID in ('t3_a','t3_b')");
			// Both users may build and fix pages, so the refusals below come from locks only.
			Site.Exec("insert into mUsers (UserID,UserName,Password,CanBuildPage,CanFixBuildedPage) values ('t3_a','面建て甲','pw','1','1'),('t3_b','面建て乙','pw','1','1')");
		}

		[Fact]
		public void ScheduleListAddsAndDeletesASection()
		{
			MakeMedia();
			// Section 01 of 2031/03/01 exists beforehand, with series S31.
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID,SeriesID) values ('01','31','2031-03-01','01','01','S31')");
			var site = Site.Login("t3_a", "pw");
			// Without criteria, the frame set opens the list on media 01.
			Assert.Contains("ScheduleListR.aspx?NewsID=01&MediaID=01", site.Get("Schedule/ScheduleList.aspx"));
			Assert.Contains("<option value=\"31\" selected>T3夕刊</option>", site.Get("Schedule/ScheduleListL.aspx?" + Criteria));

			// Action 1 with an empty section and edition adds the next section, 02, to that date.
			string html = site.Post("Schedule/ScheduleListR.aspx", "NewsID", "01", "MediaID", "31", "DateType", "3", "DateBegin", "2031/03/01",
				"DateEnd", "2031/03/07", "Action", "1", "NewsDate", "2031/03/01", "SectionID", "", "EditionID", "");
			Assert.Equal(new[] { "01", "02" }, Site.Rows("select SectionID from tSchedule where MediaID='31' order by SectionID").Select(r => r[0]));
			Assert.Contains("openPage('2031/03/01','01','01','S31')", html);
			// The new section has no series, so its openPage call passes an empty one.
			Assert.Contains("openPage('2031/03/01','02','01','')", html);

			// Action 2 deletes the section given by SectionID and EditionID.
			html = site.Post("Schedule/ScheduleListR.aspx", "NewsID", "01", "MediaID", "31", "DateType", "3", "DateBegin", "2031/03/01",
				"DateEnd", "2031/03/07", "Action", "2", "NewsDate", "2031/03/01", "SectionID", "01", "EditionID", "01");
			Assert.Equal(new[] { "02" }, Site.Rows("select SectionID from tSchedule where MediaID='31'").Select(r => r[0]));
			Assert.DoesNotContain("openPage('2031/03/01','01'", html);
		}

		[Fact]
		public void PagePlanIsSavedWithItsScheduleAndSendFiles()
		{
			MakeMedia();
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID,SeriesID) values ('01','31','2031-03-02','01','01','S31')");
			Site.Exec("insert into mPatternName (NewsID,MediaID,PatternName,ViewOrder) values ('01','31','T3平日',1)");
			// Page 01 B refers to A; page 02 B has its own genre and no reference.
			Site.Exec("insert into mPattern (NewsID,MediaID,PatternName,PageID,ProcessID,ReferProcessID,StyleID,ColorID,AdvertHeight,GenreID) values " +
				"('01','31','T3平日','01','A',null,'01','02',0,'001'),('01','31','T3平日','01','B','A','01','02',0,'000')," +
				"('01','31','T3平日','02','A',null,'01','01',5,'002'),('01','31','T3平日','02','B',null,'01','01',5,'003')");
			string queue = Site.SystemInfo("ScheduleSendInfo", "ScheduleQueue"), send = Site.SystemInfo("ScheduleSendInfo", "SendQueuePath");
			var before = Directory.GetFiles(queue).Concat(Directory.GetFiles(send)).ToHashSet();
			var site = Site.Login("t3_a", "pw");

			// ACT=OPEN takes the lock for the logged-in user and closes the wait window.
			Assert.Contains("window.close()", site.Get(Lock + "&ACT=OPEN"));
			Assert.Equal("t3_a", Site.Scalar("select LockUser from tSchedule where MediaID='31'"));
			string page = "NewsDate=2031/03/02&SectionID=01&EditionID=01&SeriesID=S31&" + Criteria;
			Assert.Contains("PageListR.aspx?NewsID=01&MediaID=31", site.Get("Schedule/PageList.aspx?" + page));
			Assert.Contains("T3夕刊", site.Get("Schedule/PageListL.aspx?" + page));
			Assert.DoesNotContain("PageID_0", site.Get("Schedule/PageListR.aspx?" + page));
			Assert.Contains("selectPattern('T3平日')", site.Get("DLG/PatternLoadDLG.aspx?NewsID=01&MediaID=31"));

			// ACT 1 loads the pattern into the grid without saving anything yet.
			string html = site.Post("Schedule/PageListR.aspx", "NewsID", "01", "MediaID", "31", "NewsDate", "2031/03/02", "SectionID", "01",
				"EditionID", "01", "DateBegin", "2031/03/01", "DateEnd", "2031/03/07", "PressName", "T3夕刊", "PageInfo", "",
				"ACT", "1", "PatternName", "T3平日");
			Assert.Contains("name=\"GenreName_0_0\" value=\"一面\"", html);
			Assert.Contains("name=\"GenreName_1_1\" value=\"社会\"", html);
			Assert.Contains("name=\"Modify\" value=\"変更\"", html);

			// the rows as the page's script posts them after 追加 below page 02 (the new page 03)
			string info = "*01,01,02,0,A,,001,一面,B,A,000,一面／*02,01,01,5,A,,002,経済,B,,003,社会／*03,01,01,0,A,,000,(未定),B,,000,(未定)／";
			// ACT 3 draws the grid again from the posted PageInfo, which now includes page 03.
			html = site.Post("Schedule/PageListR.aspx", "NewsID", "01", "MediaID", "31", "NewsDate", "2031/03/02", "SectionID", "01",
				"EditionID", "01", "PressName", "T3夕刊", "PageInfo", info, "ACT", "3");
			Assert.Contains("name=\"PageID_2\" value=\"03\"", html);

			// Saving sends the opener back to ScheduleList, with the criteria URL-encoded
			// (2031%2f03%2f01).
			html = site.Post("Schedule/PageEntry.aspx", "NewsID", "01", "MediaID", "31", "NewsDate", "2031/03/02", "SectionID", "01",
				"EditionID", "01", "Fixed", "1", "DateType", "3", "DateBegin", "2031/03/01", "DateEnd", "2031/03/07", "ProcessCount", "2",
				"PressName", "T3夕刊", "Modify", "変更", "PageInfo", info);
			Assert.Contains("window.opener.parent.location.replace('ScheduleList.aspx?NewsID=01&MediaID=31&DateType=3&DateBegin=2031%2f03%2f01&DateEnd=2031%2f03%2f07')", html);
			// Each page gets one row per process, as posted, including page 03 with genre 000.
			Assert.Equal(new[] { "01|A||001", "01|B|A|000", "02|A||002", "02|B||003", "03|A||000", "03|B||000" },
				Site.Rows("select PageID,ProcessID,ReferProcessID,GenreID from tPages where MediaID='31' order by PageID,ProcessID").Select(r => string.Join("|", r)));
			// The save sets FixedID and SendStatus and releases the lock.
			Assert.Equal(new[] { "1", "5", "T3夕刊", null }, Site.Rows("select FixedID,SendStatus,PressName,LockUser from tSchedule where MediaID='31'")[0]);

			var written = Directory.GetFiles(queue).Concat(Directory.GetFiles(send)).Where(f => !before.Contains(f)).ToList();
			// The schedule file is found by its media id; its date 20310303 is one day after the
			// 2031-03-02 row.
			string schedule = written.Select(Site.ReadSjis).Single(t => t.Contains("<媒体ID>T3</媒体ID>"));
			Assert.Contains("<発行日>20310303</発行日>", schedule);
			Assert.Contains("<部頁番号>001</部頁番号><頁番号>001</頁番号><色>CMYK</色><版数>01</版数><形態>01</形態><ファイル名>T3_A_0303_01_001</ファイル名><面名称>一面</面名称>", schedule);
			Assert.Contains("<ファイル名>T3_B_0303_01_002</ファイル名><面名称>社会</面名称>", schedule);
			string request = written.Select(Site.ReadSjis).Single(t => t.Contains("[PELMERIOIndex]") && t.Contains("MediaID=31"));
			// The request names the schedule file after the press name and the 0303 date.
			Assert.Contains("FileName=T3夕刊_0303_１.txt", request);
			// The files are removed, so they are not left in the send folders.
			foreach (string f in written)
				File.Delete(f);

			// The lock is taken again directly in the table, so that CLOSE has a lock to clear.
			Site.Exec("update tSchedule set LockUser='t3_a' where MediaID='31'");
			Assert.Contains("window.opener.parent.location.replace('ScheduleList.aspx?NewsID=01&MediaID=31&DateType=3", site.Get(Lock + "&ACT=CLOSE"));
			Assert.IsType<DBNull>(Site.Scalar("select LockUser from tSchedule where MediaID='31'"));
		}

		[Fact]
		public void LockIsRefusedToASecondUserAndDuringMaintenance()
		{
			MakeMedia();
			// The section has no series and no pages yet.
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID) values ('01','31','2031-03-02','01','01')");
			Site.Login("t3_a", "pw").Get(Lock + "&ACT=OPEN");
			// A second user is refused while t3_a holds the lock, and the lock stays with t3_a.
			string html = Site.Login("t3_b", "pw").Get(Lock + "&ACT=OPEN");
			Assert.Contains("他のユーザーが面建て作業中です", html);
			Assert.Contains("window.opener.goBack();", html);
			Assert.Equal("t3_a", Site.Scalar("select LockUser from tSchedule where MediaID='31'"));

			// a page of the section is in advert input: the section is refused even though its first page is free
			Site.Exec("update tSchedule set LockUser=null where MediaID='31'");
			// Page 01 is free, but page 02 is locked by t3_b.
			Site.Exec("insert into tPages (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,ProcessID,LockUser) values " +
				"('01','31','2031-03-02','01','01','01','A',null),('01','31','2031-03-02','01','01','02','A','t3_b')");
			Assert.Contains("他のユーザーが広告情報を入力中です", Site.Login("t3_a", "pw").Get(Lock + "&ACT=OPEN"));
			// The refused open does not take the section lock.
			Assert.IsType<DBNull>(Site.Scalar("select LockUser from tSchedule where MediaID='31'"));

			// the page list opens for a media saved without a name
			Site.Exec("update mMedia set MediaName=null where NewsID='01' and MediaID='31'");
			Assert.Contains("name=\"PressName\"", Site.Admin().Get("Schedule/PageListR.aspx?NewsDate=2031/03/02&SectionID=01&EditionID=01&" + Criteria));

			// A session that has not logged in is sent to the session timeout dialog instead of
			// taking the lock.
			var nobody = new Site();
			nobody.Get(Lock + "&ACT=OPEN");
			Assert.Equal("SessionTimeoutDLG.htm", nobody.Location.Substring(nobody.Location.LastIndexOf('/') + 1));

			// newspaper '31' exists only for this check: its master is being maintained
			Site.Exec("delete from mNewsName where NewsID='31'");
			// A LockUser on the newspaper row marks its master as being maintained.
			Site.Exec("insert into mNewsName (NewsID,NewsName,LockUser) values ('31','T3新聞','t3_a')");
			try
			{
				Assert.Contains("ただいまマスターメンテナンス中です", Site.Login("t3_b", "pw").Get(Lock.Replace("NID=01", "NID=31") + "&ACT=OPEN"));
			}
			finally
			{
				// Runs even when the assertion fails, so the temporary newspaper row never
				// outlives the test.
				Site.Exec("delete from mNewsName where NewsID='31'");
			}
		}
	}
}
