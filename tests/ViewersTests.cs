/*
 * Checks the read-only viewers against rows seeded for media '61' in the year 2061. These viewers
 * are the schedule view, the output status pages and the service log. MakeIssue clears and
 * reinserts that media's masters, one schedule row, four page rows and the day's notice, so each
 * test starts from the same data. Tests fetch the search result list, pull the detail link out of
 * it with Link and follow it, which checks the list and the view together. Flat strips tabs and
 * line breaks so that an expected table row can be matched as one string.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace PELMERIO.Tests
{
	// Schedule view, output status and service log: media '61', issues and log rows in 2061.
	public class ViewersTests
	{
		// media 61 with two processes, one issue on 2061/01/05 (section 01, edition 01) of two pages, and its notice
		static void MakeIssue()
		{
			// Rows are deleted by MediaID alone, so rows for media 61 under any NewsID go as well.
			foreach (string table in new[] { "tPages", "tSchedule", "mGenre", "mStyle", "mMedia" })
				Site.Exec("delete from " + table + " where MediaID='61'");
			Site.Exec("delete from mColor where NewsID='01' and ColorID='61'");
			// Notices are cleared for the whole year 2061 because the table has no media column
			// here.
			Site.Exec("delete from tNotice where year(NewsDate)=2061");
			Site.Exec("insert into mMedia (NewsID, MediaID, MediaName, ProcessCount) values ('01', '61', '試験媒体61', 2)");
			Site.Exec("insert into mStyle (NewsID, MediaID, StyleID, StyleName) values ('01', '61', '01', '通常')");
			Site.Exec("insert into mColor (NewsID, ColorID, ColorName, PlaneC, PlaneM, PlaneY, PlaneK) values ('01', '61', '二色', '1', '0', '0', '1')");
			Site.Exec("insert into mGenre (NewsID, MediaID, GenreID, GenreName) values ('01', '61', '101', '一面'), ('01', '61', '102', '社会'), ('01', '61', '201', 'テレビ')");
			Site.Exec("insert into tSchedule (NewsID, MediaID, NewsDate, SectionID, EditionID, SeriesID, FixedID) values ('01', '61', '2061-01-05', '01', '01', '123', '1')");
			// Page 01 has process A (genre 101) and process B (genre 201); page 02 has genre 102
			// for both. Page 02 B has null BuildBasis and CTPOutStatK, which the views later show
			// as 0.
			Site.Exec("insert into tPages (NewsID, MediaID, NewsDate, SectionID, EditionID, PageID, ProcessID, GenreID, StyleID, ColorID, AdvertHeight, BuildBasis, CTPOutStatK) values "
				+ "('01', '61', '2061-01-05', '01', '01', '01', 'A', '101', '01', '61', 5, '7', '7'), "
				+ "('01', '61', '2061-01-05', '01', '01', '01', 'B', '201', '01', '61', 5, '0', '0'), "
				+ "('01', '61', '2061-01-05', '01', '01', '02', 'A', '102', '01', '61', 3, '7', '0'), "
				+ "('01', '61', '2061-01-05', '01', '01', '02', 'B', '102', '01', '61', 3, null, null)");
			Site.Exec("insert into tNotice (NewsDate, NoticeValue) values ('2061-01-05', '輪転機点検のため早版')");
		}

		/// <summary>
		/// Only tabs, CR and LF are removed; spaces stay, so expected strings must keep them.
		/// </summary>
		static string Flat(string html) => Regex.Replace(html, @"[\t\r\n]", "");

		/// <summary>
		/// Takes the first href that starts with page followed by a query string. It returns an
		/// empty string when there is none. The page text goes into the pattern unescaped, so its
		/// dots match any character.
		/// </summary>
		static string Link(string html, string page) =>
			Regex.Match(html, "href=\"(" + page + @"\?[^""]+)""").Groups[1].Value;

		[Fact]
		public void ScheduleViewShowsTheDaysPagesPerProcessAndTheNotice()
		{
			MakeIssue();
			var site = Site.Admin();
			Assert.Contains("ScheduleFindL.aspx", site.Get("ViewSchedule/ScheduleFind.aspx"));
			string left = site.Get("ViewSchedule/ScheduleFindL.aspx?DateType=2&DateBegin=&DateEnd=");
			Assert.Contains("name=\"MediaGroup\" value=\"'61'\">試験媒体61", left);
			Assert.Contains("name=\"NewsID\" value=\"01\"", left);
			// no media checked: the default media group is listed
			Assert.Contains("<th>発行日</th>", site.Get("ViewSchedule/ScheduleFindR.aspx?NewsID=01&DateType=2&DateBegin=2061/01/01&DateEnd=2061/01/31"));

			string list = site.Get("ViewSchedule/ScheduleFindR.aspx?NewsID=01&DateType=2&MediaGroup=" + Uri.EscapeDataString("'61'")
				+ "&DateBegin=2061/01/01&DateEnd=2061/01/31");
			Assert.Contains(">2061/01/05</a></td><td>試験媒体61</td><td>01</td><td>01</td><td>123</td><td>○</td><td>2</td>", Flat(list));

			string view = Flat(site.Get("ViewSchedule/" + Link(list, "ScheduleViewR1.aspx")));
			Assert.Contains("連絡事項：輪転機点検のため早版", view);
			Assert.Contains("<h4>試験媒体61</h4>", view);
			// CK matches the two planes set to '1' in mColor, C and K. The 5 is AdvertHeight,
			// followed by each process's ID, genre and two status values.
			Assert.Contains("<tr><td>01</td><td>通常</td><td>5</td><td>CK</td><td>A</td><td></td><td>一面</td><td>7</td><td>7</td>"
				+ "<td>B</td><td></td><td>テレビ</td><td>0</td><td>0</td></tr>", view);
			Assert.Contains("<tr><td>02</td><td>通常</td><td>3</td><td>CK</td><td>A</td><td></td><td>社会</td><td>7</td><td>0</td>"
				+ "<td>B</td><td></td><td>社会</td><td>0</td><td>0</td></tr>", view);
		}

		[Fact]
		public void TypedSectionsAreListedAndViewed()
		{
			MakeIssue();
			// A second section, 02, with its own series 124 and FixedID '0', is added so that
			// section filtering has something to tell apart.
			Site.Exec("insert into tSchedule (NewsID, MediaID, NewsDate, SectionID, EditionID, SeriesID, FixedID) values ('01', '61', '2061-01-05', '02', '01', '124', '0')");
			Site.Exec("insert into tPages (NewsID, MediaID, NewsDate, SectionID, EditionID, PageID, ProcessID, GenreID, StyleID, ColorID) values "
				+ "('01', '61', '2061-01-05', '02', '01', '01', 'A', '102', '01', '61'), ('01', '61', '2061-01-05', '02', '01', '01', 'B', '102', '01', '61')");
			var site = Site.Admin();
			Assert.Contains("name=\"SectionGroup\"", site.Get("ViewSchedule/ScheduleFindL.aspx?DateType=2&DateBegin=&DateEnd="));
			// Sections can be typed space-separated, either bare or quoted, and both forms must
			// list both sections.
			foreach (string typed in new[] { "01 02", "'01' '02'" })
			{
				string list = Flat(site.Get("ViewSchedule/ScheduleFindR.aspx?NewsID=01&DateType=2&MediaGroup=" + Uri.EscapeDataString("'61'")
					+ "&SectionGroup=" + Uri.EscapeDataString(typed) + "&DateBegin=2061/01/01&DateEnd=2061/01/31"));
				Assert.Contains("<td>試験媒体61</td><td>01</td><td>01</td><td>123</td>", list);
				Assert.Contains("<td>試験媒体61</td><td>02</td><td>01</td><td>124</td>", list);
				string view = site.Get("ViewSchedule/" + Link(list, "ScheduleViewR1.aspx"));
				Assert.Contains("面 01 版 01", view);
				Assert.Contains("面 02 版 01", view);
			}

			// a section typed in full-width digits matches nothing, and the day view still shows the others
			string mixed = Flat(site.Get("ViewSchedule/ScheduleFindR.aspx?NewsID=01&DateType=2&MediaGroup=" + Uri.EscapeDataString("'61'")
				+ "&SectionGroup=" + Uri.EscapeDataString("02 ０１") + "&DateBegin=2061/01/01&DateEnd=2061/01/31"));
			// The full-width digits do not match section 01. The day view follows the link from
			// this filtered list, so it shows only section 02.
			Assert.DoesNotContain("<td>123</td>", mixed);
			string day = site.Get("ViewSchedule/" + Link(mixed, "ScheduleViewR1.aspx"));
			Assert.Contains("面 02 版 01", day);
			Assert.DoesNotContain("面 01 版 01", day);
		}

		[Fact]
		public void ScheduleViewShowsALastPageWithFewerProcessesThanTheMedia()
		{
			MakeIssue();
			// Page 03 has only process A, while the media declares ProcessCount 2.
			Site.Exec("insert into tPages (NewsID, MediaID, NewsDate, SectionID, EditionID, PageID, ProcessID, GenreID, StyleID, ColorID, AdvertHeight) values "
				+ "('01', '61', '2061-01-05', '01', '01', '03', 'A', '102', '01', '61', 2)");
			string view = Flat(Site.Admin().Get("ViewSchedule/ScheduleViewR1.aspx?NewsID=01&MediaGroup=" + Uri.EscapeDataString("'61'") + "&NewsDate=2061/01/05"));
			Assert.Contains("<td>B</td><td></td><td>社会</td><td>0</td><td>0</td></tr>", view);
			// The row for page 03 ends after process A, with no empty cells for B.
			Assert.Contains("<tr><td>03</td><td>通常</td><td>2</td><td>CK</td><td>A</td><td></td><td>社会</td><td>0</td><td>0</td></tr>", view);
		}

		[Fact]
		public void OutputStatusShowsEachPagesOutputStatePerProcess()
		{
			MakeIssue();
			var site = Site.Admin();
			string frames = site.Get("OutputStatus/OutputStatus.aspx");
			// With no query string, the frame page defaults to NewsID 01 and media 01.
			Assert.Contains("OutputStatusL.aspx?NI=01&MI=01", frames);
			Assert.Contains("OutputStatusFindR.aspx?NewsID=01&MediaID=01", frames);
			Assert.Contains("<option value=\"61\">試験媒体61</option>", site.Get("OutputStatus/OutputStatusL.aspx?NI=01&MI=01&DT=2&DB=&DE="));

			string list = site.Get("OutputStatus/OutputStatusFindR.aspx?NewsID=01&MediaID=61&DateBegin=2061/01/01&DateEnd=2061/01/31");
			Assert.Contains(">2061/01/05</a></td><td>01</td><td>01</td><td>123</td><td>○</td><td>2</td>", Flat(list));

			string view = Flat(site.Get("OutputStatus/" + Link(list, "OutputStatusR.aspx")));
			Assert.Contains("試験媒体61　2061/01/05　面 01 版 01　号 123", view);
			// The output view has one status column per process, and it follows CTPOutStatK: page
			// 02 A shows 0 even though its BuildBasis is '7'.
			Assert.Contains("<tr><td>01</td><td>通常</td><td>5</td><td>CK</td><td>A</td><td></td><td>一面</td><td>7</td>"
				+ "<td>B</td><td></td><td>テレビ</td><td>0</td></tr>", view);
			Assert.Contains("<tr><td>02</td><td>通常</td><td>3</td><td>CK</td><td>A</td><td></td><td>社会</td><td>0</td>"
				+ "<td>B</td><td></td><td>社会</td><td>0</td></tr>", view);
		}

		[Fact]
		public void ServiceLogListsMatchingRowsNewestFirst()
		{
			// Log rows are cleared by year only, whatever their media.
			Site.Exec("delete from tServiceLog where year(LogTime)=2061");
			Site.Exec("insert into tServiceLog (NewsID, MediaID, LogTime, LogType, ResultString, Message) values "
				+ "('01', '61', '2061-02-01 10:00:00', 'OUTPUT', 'OK', '出力1'), "
				+ "('01', '61', '2061-02-02 09:00:00', 'OUTPUT', 'NG', '出力2'), "
				+ "('01', '61', '2061-02-02 11:00:00', 'FTP', 'OK', '送信1'), "
				+ "('01', '61', '2061-02-02 12:00:00', 'OUTPUT', 'WAIT', '出力3'), "
				+ "('01', '61', '2061-02-03 00:00:00', 'OUTPUT', 'OK', '出力4'), "
				+ "('01', '61', '2061-02-04 10:00:00', 'OUTPUT', '00', '出力5'), "
				+ "('01', '61', '2061-02-04 11:00:00', 'OUTPUT', '01', '出力6')");
			// The media row is recreated because this test does not call MakeIssue, yet the log
			// list shows the media name.
			Site.Exec("delete from mMedia where MediaID='61'");
			Site.Exec("insert into mMedia (NewsID, MediaID, MediaName, ProcessCount) values ('01', '61', '試験媒体61', 2)");
			var site = Site.Admin();
			string frames = site.Get("ServiceLog/ServiceLog.htm");
			Assert.Contains("src=\"ServiceLogL.aspx\"", frames);
			string left = site.Get("ServiceLog/ServiceLogL.aspx");
			foreach (string name in new[] { "DTB", "DTE", "LTP", "RES" })
				Assert.Contains("name=\"" + name + "\"", left);

			// Of the seven rows, the FTP row, the WAIT row and the row dated 02/03 are excluded,
			// which leaves 出力1 and 出力2. Listed newest first, the 02/02 09:00 row comes before the
			// 02/01 10:00 row.
			string list = Flat(site.Get("ServiceLog/ServiceLogR.aspx?DTB=2061/02/01&DTE=2061/02/02&LTP=OUTPUT&RES=OK,NG"));
			var times = Regex.Matches(list, @"<td>(2061/\d\d/\d\d \d\d:\d\d:\d\d)</td>").Select(m => m.Groups[1].Value).ToArray();
			Assert.Equal(new[] { "2061/02/02 09:00:00", "2061/02/01 10:00:00" }, times);
			Assert.Contains("<td>2061/02/02 09:00:00</td><td>試験媒体61</td><td>OUTPUT</td><td>NG</td><td>出力2</td>", list);

			// a typed number is compared as a number, as Oracle does with a CHAR column
			list = Flat(site.Get("ServiceLog/ServiceLogR.aspx?DTB=2061/02/04&DTE=2061/02/04&LTP=&RES=00"));
			// RES=00 matches the row whose result is '00' and not the one with '01'.
			Assert.Contains("<td>OUTPUT</td><td>00</td><td>出力5</td>", list);
			Assert.DoesNotContain("出力6", list);
		}
	}
}
