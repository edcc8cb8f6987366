/*
 * End-to-end tests of advert entry. Each test first rebuilds media '71' with MakeData, then
 * requests pages through the client from Site.Admin. Each test checks the returned HTML, the
 * tAdvert rows through Adverts, and the page locks through PageLock. The tests cover the path from
 * the search frames to the edit frames and the save, the refusals when a page or issue is locked,
 * and the rebuild from patterns.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// Advert placement: AdvertFind -> AdvertDateListR -> AdvertPageListR -> AdvertWait -> AdvertEdit -> AdvertEntry,
	// and the rebuild of a section's adverts from the advert patterns (AdvertEntryEx). Media '71', issue 2071/01/05.
	public class AdvertTests
	{
		/// <summary>
		/// This is the common query string. Tests edit it with Replace, so the text
		/// "SID=01&amp;EID=01", the NDT value and its slashes must stay spelled exactly as here.
		/// </summary>
		const string Keys = "NID=01&MID=71&RID=01&DTP=2&DTB=2071/01/01&DTE=2071/01/31&NDT=2071/01/05&SID=01&EID=01";

		// pages 01 blanket, 02-03 spread A, 04 normal; genre 001 'SOGO'; a bottom and an inner advert location and pattern
		static void MakeData()
		{
			// Only rows of media '71' are removed, so each test starts from the same data whatever
			// ran before.
			foreach (string t in new[] { "tAdvert", "tPages", "tSchedule", "mAdvertPattern", "mAdvertLocation", "mStyle", "mGenre", "mRegion", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID='71'");
			Site.Exec("delete from mColor where NewsID='01' and ColorID in ('71','72')");
			// In the C# string the backslash reaches LIKE and escapes the underscore, so the
			// pattern matches the literal prefix "t7_" rather than "t7" followed by any character.
			Site.Exec("delete from mUsers where UserID like 't7\\_%'");
			Site.Exec("insert into mMedia (NewsID, MediaID, MediaName, ListOrder, StageCount, ProcessCount, ExternalID) values ('01','71','t7媒体',71,15,1,'M71')");
			Site.Exec("insert into mRegion (NewsID, MediaID, RegionID, RegionName) values ('01','71','01','t7地域')");
			Site.Exec("insert into mGenre (NewsID, MediaID, GenreID, GenreName) values ('01','71','001','SOGO')");
			// The styles of media '01' are copied so that StyleIDs '01', '03' and '06' exist for
			// the pages, and the style names the list shows come from them.
			Site.Exec("insert into mStyle select NewsID, '71', StyleID, StyleName, IsDefault, ShortName, ExternalID from mStyle where NewsID='01' and MediaID='01'");
			Site.Exec("insert into mColor values ('01','71','t7カラー','1','1','1','1','eps'), ('01','72','t7単色','0','0','0','1','tif')");
			Site.Exec("insert into mAdvertLocation (NewsID, MediaID, AdvertType, LocateID, LocateName, ExternalID, Stages) values " +
				"('01','71','01','01','全5段','B5',5), ('01','71','02','11','記事中1','N1',1)");
			// Two patterns for genre 001, which the rebuild test expects to become a bottom advert
			// at location 01 in colour 71 and an inner advert at location 11 in colour 72.
			Site.Exec("insert into mAdvertPattern values ('01','71','001','01','01','71'), ('01','71','001','02','11','72')");
			Site.Exec("insert into tSchedule (NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID) values ('01','71','01','2071-01-05','01','01')");
			// Each pair is PageID and StyleID, bound as @p0 and @p1. All pages are process 'A'
			// with genre 001 and colour 71.
			string[][] pages = { new[] { "01", "06" }, new[] { "02", "03" }, new[] { "03", "03" }, new[] { "04", "01" } };
			foreach (string[] p in pages)
				Site.Exec("insert into tPages (NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID, PageID, ProcessID, GenreID, StyleID, ColorID, Stages) " +
					"values ('01','71','01','2071-01-05','01','01',@p0,'A','001',@p1,'71',10)", p[0], p[1]);
		}

		static void AddAdvert(string pid, string type, string locate, string color, string file)
		{
			// Values are positional, and the two nulls leave owner and remark empty, which is how
			// the expected rows show them.
			Site.Exec("insert into tAdvert values ('01','71','01','2071-01-05','01','01',@p0,@p1,@p2,@p3,@p4,null,null,'001')", pid, type, locate, color, file);
		}

		/// <summary>
		/// Sorting by PageID, AdvertType and LocateID gives the asserted row indexes a fixed
		/// meaning, for example rows[0] is page 02's bottom advert.
		/// </summary>
		static List<string[]> Adverts() =>
			Site.Rows("select PageID, AdvertType, LocateID, ColorID, FileName, OwnerName, Remark, GenreID from tAdvert " +
				"where NewsID='01' and MediaID='71' order by PageID, AdvertType, LocateID");

		/// <summary>
		/// The cast with "as" turns a DB null into a C# null, so an unlocked page gives null. The
		/// query filters neither section nor edition.
		/// </summary>
		static string PageLock(string pid) =>
			Site.Scalar("select LockUser from tPages where MediaID='71' and NewsDate='2071-01-05' and PageID=@p0", pid) as string;

		[Fact]
		public void PlaceAdvertsOnASpreadPage()
		{
			MakeData();
			AddAdvert("02", "01", "01", "72", "old.tif");	// the bottom advert of the spread, to be replaced
			AddAdvert("03", "01", "01", "72", "old.tif");
			AddAdvert("03", "02", "11", "71", "odd.eps");	// an inner advert of the partner page, to be kept
			var site = Site.Admin();

			// The find page's frames both carry the same keys.
			string html = site.Get("AdvertFind.aspx?MID=71");
			Assert.Contains("src=\"AdvertFindL.aspx?NID=01&MID=71&RID=01", html);
			Assert.Contains("src=\"AdvertDateListR.aspx?NID=01&MID=71&RID=01", html);
			Assert.Contains("<option value=\"71\" selected>t7媒体</option>", site.Get("AdvertFindL.aspx?NID=01&MID=71&RID=01&DTP=&DTB=&DTE=&SID=01&EID=01"));

			// the form of AdvertFindL: media and dates
			html = site.Get("AdvertDateListR.aspx?NID=01&RID=01&DTP=2&SID=01&EID=01&MID=71&DTB=2071/01/01&DTE=2071/01/31");
			// The date link escapes every slash in the keys as %2f.
			Assert.Contains("<a href=\"AdvertPageListR.aspx?" + Keys.Replace("/", "%2f") + "\">2071/01/05</a>", html);

			html = site.Get("AdvertPageListR.aspx?" + Keys);
			foreach (string pid in new[] { "01", "02", "03", "04" })
				Assert.Contains("OpenPage('" + pid + "')", html);
			Assert.Contains("<td>見開きA</td>", html);

			// AdvertWait takes the page's lock and closes itself
			html = site.Get("Advert/AdvertWait.aspx?ACT=OPEN&" + Keys + "&PID=02");
			Assert.Contains("window.close()", html);
			// Opening takes the lock for the signed-in user, admin.
			Assert.Equal("admin", PageLock("02"));

			html = site.Get("AdvertEdit.aspx?" + Keys + "&PID=02&ACT=OPEN");
			Assert.Contains("src=\"Advert/AdvertEditRU.aspx?", html);
			Assert.Contains("<td>SOGO</td>", site.Get("Advert/AdvertEditL.aspx?" + Keys + "&PID=02&ACT=OPEN"));
			// the page number of a later section counts the earlier sections' pages of its own edition
			// (a page counts once, whatever its processes)
			foreach (string[] p in new[] { new[] { "01", "02", "01", "A" }, new[] { "01", "02", "01", "B" }, new[] { "01", "02", "02", "A" }, new[] { "02", "02", "01", "A" } })
				Site.Exec("insert into tPages (NewsID, MediaID, RegionID, NewsDate, SectionID, EditionID, PageID, ProcessID, GenreID, StyleID) " +
					"values ('01','71','01','2071-01-05',@p0,@p1,@p2,@p3,'001','01')", p[0], p[1], p[2], p[3]);
			// Worked case: for section 02, edition 02, page 01, the earlier section 01 of edition
			// 02 has pages 01 and 02. Page 01 counts once despite processes A and B, and edition
			// 01 is not counted, so 2 + 1 = 3.
			Assert.Contains("<td>面</td><td>3</td>", site.Get("Advert/AdvertEditL.aspx?" + Keys.Replace("SID=01&EID=01", "SID=02&EID=02") + "&PID=01"));
			html = site.Get("Advert/AdvertEditRU.aspx?" + Keys + "&PID=02");
			// The top-right frame shows the page's current bottom advert file and the page's
			// style, spread A.
			Assert.Contains("name=\"FileName\" size=\"30\" value=\"old.tif\"", html);
			Assert.Contains("name=\"STL\" value=\"03\"", html);
			html = site.Get("Advert/AdvertEditRL.aspx?" + Keys + "&PID=02");	// no inner advert yet: the pattern's
			Assert.Contains("<option value=\"11\" selected>記事中1</option>", html);

			// AdvertEdit's Save(): UD from RU, LD from the rows of RL
			html = site.Get("Advert/AdvertEntry.aspx?" + Keys + "&PID=02&STL=03&GID=001"
				+ "&UD=" + Uri.EscapeDataString("1,01,71,M710105B501SOGO.eps,t7広告主,t7備考")
				+ "&LD=" + Uri.EscapeDataString("1,11,72,M710105N101SOGO.tif") + "&LD=" + Uri.EscapeDataString("0,,,"));
			// The entry page answers a successful save by calling back into its opener.
			Assert.Contains("window.opener.OnBack(false)", html);
			var rows = Adverts();
			// Four rows: the new bottom advert went to both spread pages 02 and 03, and page 02
			// got the new inner advert. Page 03 kept its own inner advert, and the "0,,," row
			// added nothing.
			Assert.Equal(4, rows.Count);
			Assert.Equal(new[] { "02", "01", "01", "71", "M710105B501SOGO.eps", "t7広告主", "t7備考", "001" }, rows[0]);
			Assert.Equal(new[] { "02", "02", "11", "72", "M710105N101SOGO.tif", null, null, "001" }, rows[1]);
			Assert.Equal(new[] { "03", "01", "01", "71", "M710105B501SOGO.eps", "t7広告主", "t7備考", "001" }, rows[2]);
			Assert.Equal(new[] { "03", "02", "11", "71", "odd.eps", null, null, "001" }, rows[3]);
			// A successful save releases the page lock.
			Assert.Null(PageLock("02"));

			// a save whose user data is cut short fails and leaves the page's adverts as they were
			Assert.ThrowsAny<Exception>(() => site.Get("Advert/AdvertEntry.aspx?" + Keys + "&PID=02&STL=03&GID=001&UD=" + Uri.EscapeDataString("1,01")));
			// The whole table is compared, so the spread partner's rows must be unchanged as well.
			Assert.Equal(rows, Adverts());

			// a page with no inner advert rows posts no LD
			site.Get("Advert/AdvertWait.aspx?ACT=OPEN&" + Keys + "&PID=04");
			// Page 04 has style 01 and a UD whose owner and remark fields are empty.
			html = site.Get("Advert/AdvertEntry.aspx?" + Keys + "&PID=04&STL=01&GID=001&UD=" + Uri.EscapeDataString("1,01,71,M710105B504SOGO.eps,,"));
			Assert.Contains("window.opener.OnBack(false)", html);
			// Index 4 holds page 04 because it sorts after the four rows of pages 02 and 03. The
			// empty owner and remark come back null.
			Assert.Equal(new[] { "04", "01", "01", "71", "M710105B504SOGO.eps", null, null, "001" }, Adverts()[4]);
			Assert.Null(PageLock("04"));
		}

		[Fact]
		public void OpeningALockedPageIsRefused()
		{
			MakeData();
			Site.Exec("insert into mUsers (UserID, UserName, Password) values ('t7_other', 't7', 'pw')");
			// Page 02 is locked by another user before admin tries to open it.
			Site.Exec("update tPages set LockUser='t7_other' where MediaID='71' and NewsDate='2071-01-05' and PageID='02'");
			var site = Site.Admin();
			string html = site.Get("Advert/AdvertWait.aspx?ACT=OPEN&" + Keys + "&PID=02");
			Assert.Contains("他のユーザーが広告情報を入力中です", html);
			Assert.Contains("window.opener.OnBack(false)", html);
			// The refused open leaves the other user's lock in place.
			Assert.Equal("t7_other", PageLock("02"));

			// A lock on the schedule row blocks every page of the issue and gives a different
			// message from a page lock.
			Site.Exec("update tSchedule set LockUser='t7_other' where MediaID='71' and NewsDate='2071-01-05'");
			html = site.Get("Advert/AdvertWait.aspx?ACT=OPEN&" + Keys + "&PID=04");
			Assert.Contains("指定された紙面は面建て作業で使用中です", html);
			// Page 04 was free, but the issue lock kept it from being taken.
			Assert.Null(PageLock("04"));
		}

		[Fact]
		public void RebuildSectionAdvertsFromPatterns()
		{
			MakeData();
			// These hand-made adverts on pages 01 and 04 are expected to disappear in the rebuild.
			AddAdvert("01", "01", "01", "72", "hand.tif");
			AddAdvert("04", "02", "11", "71", "hand.eps");
			var site = Site.Admin();
			Assert.Contains("RebuildAdverts()", site.Get("AdvertPageListR.aspx?" + Keys));

			string html = site.Get("Advert/AdvertEntryEx.aspx?NID=01&MID=71&RID=01&NDT=2071/01/05&SID=01&EID=01");
			Assert.Contains("window.opener.location.reload()", html);
			var rows = Adverts();
			// The rebuild removed both hand-made rows, including page 04's, and wrote the two
			// pattern adverts on page 01 only.
			Assert.Equal(2, rows.Count);
			Assert.Equal(new[] { "01", "01", "01", "71", "M710105B501SOGO.eps", null, null, "001" }, rows[0]);
			Assert.Equal(new[] { "01", "02", "11", "72", "M710105N101SOGO.tif", null, null, "001" }, rows[1]);

			// another user's advert input on a later page of the section stops the rebuild
			Site.Exec("insert into mUsers (UserID, UserName, Password) values ('t7_other', 't7', 'pw')");
			// The page filter has no date, so the lock lands on page 04 of media '71' in every
			// issue.
			Site.Exec("update tPages set LockUser='t7_other' where MediaID='71' and PageID='04'");
			Assert.Contains("他のユーザーが広告情報を入力中です", site.Get("Advert/AdvertEntryEx.aspx?NID=01&MID=71&RID=01&NDT=2071/01/05&SID=01&EID=01"));
			// A refused rebuild changes no advert row.
			Assert.Equal(rows, Adverts());

			// a day with no schedule row lists no pages
			Assert.DoesNotContain("OpenPage('", site.Get("AdvertPageListR.aspx?" + Keys.Replace("NDT=2071/01/05", "NDT=2071/01/06")));
		}
	}
}
