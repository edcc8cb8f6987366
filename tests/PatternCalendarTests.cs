using Xunit;

namespace PELMERIO.Tests
{
	// 紙面パターン (mPatternMedia -> mPattern -> mPatternEdit) and 発行カレンダー (mCalendarMedia -> mCalendar, mCalendarList),
	// on media '21', schedule dates in 2099
	public class PatternCalendarTests
	{
		const string Edit = "Master/mPattern/mPatternEdit.aspx";

		// media '21': a copy of '01' with two processes (A, B), its styles and genres, no patterns or issues
		static void MakeMedia()
		{
			foreach (string t in new[] { "tSchedule", "mPattern", "mPatternName", "mGenre", "mStyle", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID='21'");
			Site.CopyMedia("21", "T12版");
			Site.Exec("update mMedia set ProcessCount=2 where NewsID='01' and MediaID='21'");
			Site.Exec("insert into mStyle (NewsID,MediaID,StyleID,StyleName,ExternalID) select NewsID,'21',StyleID,StyleName,ExternalID from mStyle where NewsID='01' and MediaID='01'");
			Site.Exec("insert into mGenre (NewsID,MediaID,GenreID,GenreName) values ('01','21','001','一面'),('01','21','002','経済'),('01','21','003','社会')");
		}

		/// <summary>
		/// concat_ws skips nulls. A process with no ReferProcessID gives six fields,
		/// "01,A,01,02,0,001", and one that refers to another gives seven, "01,B,A,01,02,0,000".
		/// </summary>
		static List<string> Pattern(string name) =>
			Site.Rows("select concat_ws(',',PageID,ProcessID,ReferProcessID,StyleID,ColorID,AdvertHeight,GenreID) from mPattern " +
				"where NewsID='01' and MediaID='21' and PatternName=@p0 order by PageID,ProcessID", name).Select(r => r[0]).ToList();

		// the editor's form as its script posts it (PageInfo: each page "*PageID,StyleID,ColorID,AdvertHeight,{ProcessID,Refer,GenreID,GenreName}..／")
		static string PostEdit(Site site, string act, string name, string oldName, string pageInfo, params string[] more) =>
			site.Post(Edit, new[] { "NID", "01", "MID", "21", "ACT", act, "PatternName", name, "OldPatternName", oldName, "ViewOrder", "1",
				"AddNew", "False", "ProcessCount", "2", "PageInfo", pageInfo }.Concat(more).ToArray());

		[Fact]
		public void PagePatternIsMadeChangedAndDeleted()
		{
			MakeMedia();
			var site = Site.Admin();
			Assert.Contains("<a href=\"mPattern.aspx?NID=01&MID=21\">T12版</a>", site.Get("Master/mPattern/mPatternMedia.aspx"));
			Assert.Contains("function goBack()", site.Get("Master/mPattern/mPattern.aspx?NID=01&MID=21"));
			string html = site.Get(Edit + "?NID=01&MID=21&PatternName=");
			Assert.Contains("name=\"AddNew\" value=\"True\"", html);
			Assert.DoesNotContain("PageID_0", html);

			// new pattern: append a page to the empty grid; it gets process A with the genre and B referring to A
			html = PostEdit(site, "3", "", "", "", "PageID", "0", "GenreID", "001", "GenreName", "一面");
			Assert.Contains("name=\"ProcessID_0_1\" value=\"B\"", html);
			Assert.Contains("<option value=\"A\" selected>A</option>", html);
			// A process that refers to another is saved with GenreID 000 whatever genre it shows.
			// One with an empty refer keeps its own genre, as page 02 B keeps 003.
			html = PostEdit(site, "ENT", "T12平日", "", "*01,01,02,0,A,,001,一面,B,A,001,一面／*02,01,01,5,A,,002,経済,B,,003,社会／");
			Assert.Contains("window.opener.goBack()", html);
			Assert.Equal(new[] { "01,A,01,02,0,001", "01,B,A,01,02,0,000", "02,A,01,01,5,002", "02,B,01,01,5,003" }, Pattern("T12平日"));
			html = site.Get("Master/mPattern/mPattern.aspx?NID=01&MID=21");
			// The last cell is the number of pages, two here.
			Assert.Matches("openEdit\\('T12平日'\\)\">T12平日</a></td>\\s*<td></td>\\s*<td>2</td>", html);
			// a pattern saved before it had pages is listed with none
			Site.Exec("insert into mPatternName (NewsID,MediaID,PatternName,ViewOrder) values ('01','21','T12空',2)");
			Assert.Matches("openEdit\\('T12空'\\)\">T12空</a></td>\\s*<td></td>\\s*<td>0</td>", site.Get("Master/mPattern/mPattern.aspx?NID=01&MID=21"));
			Site.Exec("delete from mPatternName where NewsID='01' and MediaID='21' and PatternName='T12空'");

			// a save that fails on a malformed row leaves the saved pattern as it was
			Assert.ThrowsAny<Exception>(() => PostEdit(site, "ENT", "T12平日", "T12平日", "*01,01,02,0,A,,001,一面,B,A,001,一面／*02,01,01／"));
			Assert.Equal(new[] { "01,A,01,02,0,001", "01,B,A,01,02,0,000", "02,A,01,01,5,002", "02,B,01,01,5,003" }, Pattern("T12平日"));
			Assert.Equal(1L, Site.Scalar("select count(*) from mPatternName where NewsID='01' and MediaID='21' and PatternName='T12平日'"));

			// change: the editor shows the saved pages; insert a page before page 2, delete page 1, save under a new name
			html = site.Get(Edit + "?NID=01&MID=21&PatternName=" + Uri.EscapeDataString("T12平日"));
			Assert.Contains("name=\"GenreName_1_1\" value=\"社会\"", html);
			// The inserted page takes PageID 02 and pushes the old page 02 to 03.
			html = PostEdit(site, "2", "T12平日", "T12平日", "*01,01,02,0,A,,001,一面,B,A,001,一面／*02,01,01,5,A,,002,経済,B,,003,社会／",
				"PageID", "02", "GenreID", "003", "GenreName", "社会");
			Assert.Contains("name=\"GenreID_1_0\" size=\"3\" value=\"003\"", html);
			Assert.Contains("name=\"PageID_2\" value=\"03\"", html);
			html = PostEdit(site, "4", "T12平日", "T12平日",
				"*01,01,02,0,A,,001,一面,B,A,001,一面／*02,01,01,00,A,,003,社会,B,A,003,社会／*03,01,01,5,A,,002,経済,B,,003,社会／", "PageID", "01");
			Assert.DoesNotContain("PageID_2", html);
			// A new PatternName with the old one in OldPatternName renames, leaving nothing under
			// T12平日. An AdvertHeight of "00" is stored as 0.
			PostEdit(site, "ENT", "T12土曜", "T12平日", "*01,01,01,00,A,,003,社会,B,A,003,社会／*02,01,01,5,A,,002,経済,B,,003,社会／");
			Assert.Empty(Pattern("T12平日"));
			Assert.Equal(new[] { "01,A,01,01,0,003", "01,B,A,01,01,0,000", "02,A,01,01,5,002", "02,B,01,01,5,003" }, Pattern("T12土曜"));

			// loading a pattern (picked in PatternLoadDLG) into a new one keeps the new one's name
			Assert.Contains("selectPattern('T12土曜')", site.Get("DLG/PatternLoadDLG.aspx?NewsID=01&MediaID=21"));
			// With OldPatternName empty the form stays a new pattern, so the loaded pages arrive
			// with an empty name.
			html = PostEdit(site, "1", "T12土曜", "", "");
			Assert.Contains("name=\"PatternName\" value=\"\"", html);
			Assert.Contains("name=\"GenreID_1_1\" size=\"3\" value=\"003\"", html);

			// delete
			Assert.Contains("window.opener.goBack()", PostEdit(site, "DEL", "T12土曜", "T12土曜", ""));
			Assert.Empty(Pattern("T12土曜"));
			Assert.Equal(0L, Site.Scalar("select count(*) from mPatternName where NewsID='01' and MediaID='21'"));
			Assert.DoesNotContain("T12土曜", site.Get("Master/mPattern/mPattern.aspx?NID=01&MID=21"));

			// the editor opens for a media saved without a name
			Site.Exec("update mMedia set MediaName=null where NewsID='01' and MediaID='21'");
			Assert.Contains("name=\"AddNew\" value=\"True\"", site.Get(Edit + "?NID=01&MID=21&PatternName="));
		}

		/// <summary>
		/// Each issue of section 01 edition 01 as production date=SeriesID, in date order.
		/// </summary>
		static string Schedule() =>
			string.Join(" ", Site.Rows("select date_format(NewsDate,'%m/%d'),SeriesID from tSchedule where NewsID='01' and MediaID='21' " +
				"and SectionID='01' and EditionID='01' order by NewsDate").Select(r => r[0] + "=" + r[1]));

		[Fact]
		public void CalendarRuleMakesScheduleAndDaysAreSwitched()
		{
			MakeMedia();
			var site = Site.Admin();
			Assert.Contains("openCalendar('21')", site.Get("Master/mCalendar/mCalendarMedia.aspx"));

			// weekly, press days Monday to Friday; make 2099/01/05 (Mon) .. 01/18 from series 100.
			// tSchedule holds the production date, the day before the press date.
			string html = site.Post("Master/mCalendar/mCalendar.aspx", "NID", "01", "MID", "21", "ACT", "MAK", "optPressInterval", "02",
				"optPattern", "01", "optMonth", "01", "optWeek", "01", "optDay", "00", "chkDay", "1,2,3,4,5",
				"BeginDatePicker", "2099/01/05", "EndDatePicker", "2099/01/18", "txtSeries", "100");
			Assert.Contains("window.opener.goBack()", html);
			Assert.Equal(new[] { "02", "00", "1,2,3,4,5" }, Site.Rows("select PressInterval,DayType,DayList from mMedia where NewsID='01' and MediaID='21'")[0]);
			// Press days 01/05 to 01/09 and 01/12 to 01/16 are stored a day earlier, as 01/04 to
			// 01/08 and 01/11 to 01/15, numbered 100 to 109. The 17th and 18th fall on the weekend
			// and get none.
			Assert.Equal("01/04=100 01/05=101 01/06=102 01/07=103 01/08=104 01/11=105 01/12=106 01/13=107 01/14=108 01/15=109", Schedule());
			html = site.Get("Master/mCalendar/mCalendar.aspx?NID=01&MID=21");
			Assert.Contains("name=\"optPressInterval\" value=\"02\" checked", html);
			Assert.Contains("name=\"chkDay\" value=\"5\" checked", html);
			Assert.Contains("name=\"chkDay\" value=\"6\">", html);

			// the list shows press days checked with their series; Wednesday 01/07 off, Saturday 01/10 on
			html = site.Get("Master/mCalendar/mCalendarList.aspx?NID=01&MID=21&BeginDatePicker=2099/01/06&EndDatePicker=2099/01/18");
			// The checkbox holds the stored date and the cell beside it the press day: stored
			// 01/06 shows 01/07 (水) with series 102.
			Assert.Matches("value=\"2099/01/06\" checked></td>\\s*<td>2099/01/07（水）</td>\\s*<td>102</td>", html);
			Assert.Matches("value=\"2099/01/09\"></td>\\s*<td>2099/01/10（土）</td>", html);
			// chkPress lists stored dates. 01/06 is left out and 01/09 added, and the series are
			// renumbered in date order, so 01/07 becomes 102.
			html = site.Post("Master/mCalendar/mCalendarList.aspx", "NID", "01", "MID", "21", "ACT", "ENT", "Onday", "true", "Offday", "true",
				"BeginDatePicker", "2099/01/06", "EndDatePicker", "2099/01/18",
				"chkPress", "2099/01/05,2099/01/07,2099/01/08,2099/01/09,2099/01/11,2099/01/12,2099/01/13,2099/01/14,2099/01/15");
			Assert.Contains("window.opener.location.reload()", html);
			Assert.Equal("01/04=100 01/05=101 01/07=102 01/08=103 01/09=104 01/11=105 01/12=106 01/13=107 01/14=108 01/15=109", Schedule());

			// unchecking a day drops the calendar's own section of it; another section of that day stays
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID) values ('01','21','2099-01-08','02','01')");
			site.Post("Master/mCalendar/mCalendarList.aspx", "NID", "01", "MID", "21", "ACT", "ENT", "Onday", "true", "Offday", "true",
				"BeginDatePicker", "2099/01/06", "EndDatePicker", "2099/01/18",
				"chkPress", "2099/01/05,2099/01/07,2099/01/09,2099/01/11,2099/01/12,2099/01/13,2099/01/14,2099/01/15");
			Assert.Equal("01/04=100 01/05=101 01/07=102 01/09=103 01/11=104 01/12=105 01/13=106 01/14=107 01/15=108", Schedule());
			Assert.Equal(1L, Site.Scalar("select count(*) from tSchedule where MediaID='21' and NewsDate='2099-01-08' and SectionID='02'"));

			// with press days hidden, the checked off days are added and the press days between them kept
			site.Post("Master/mCalendar/mCalendarList.aspx", "NID", "01", "MID", "21", "ACT", "ENT", "Onday", "false", "Offday", "true",
				"BeginDatePicker", "2099/01/06", "EndDatePicker", "2099/01/18", "chkPress", "2099/01/08,2099/01/10");
			Assert.Equal("01/04=100 01/05=101 01/07=102 01/08=103 01/09=104 01/10=105 01/11=106 01/12=107 01/13=108 01/14=109 01/15=110", Schedule());

			// 休刊日を指定 with 指定 months and none checked: no day is an off day
			html = site.Post("Master/mCalendar/mCalendar.aspx", "NID", "01", "MID", "21", "ACT", "MAK", "optPressInterval", "02",
				"optPattern", "02", "optMonth", "00", "optWeek", "01", "optDay", "01",
				"BeginDatePicker", "2099/02/01", "EndDatePicker", "2099/02/03", "txtSeries", "200");
			Assert.Contains("window.opener.goBack()", html);
			// Press days 02/01 to 02/03 are stored as 01/31 to 02/02, numbered from 200.
			Assert.EndsWith("01/31=200 02/01=201 02/02=202", Schedule());
		}
	}
}
