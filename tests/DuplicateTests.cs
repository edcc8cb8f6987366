/*
 * Drives the section-duplication pages end to end against a database and output folders that each
 * test seeds itself. MakeIssue rebuilds media '81' with three regions, two genres, two advert
 * locations and one scheduled section of two pages in region 01. Each test then calls the pages
 * through an admin session and checks the rows and files they leave behind. The first test follows
 * list, dialog, update and list again; the second checks where spread-page adverts land; the third
 * deletes one region's copy. The IDs '81' and '82' are reused on every run, which is why the setup
 * clears them first.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// 副本: DuplicateList -> DuplicateListR -> DuplicateDialog -> DuplicateUpdate, on media '81', dates in 2081
	public class DuplicateTests
	{
		/// <summary>
		/// Query string for DuplicateListR covering all of January 2081; the same list is read
		/// before and after copying so it shows the source and then the copies.
		/// </summary>
		const string Range = "NewsID=01&MediaID=81&RegionID=01&DateBegin=2081/01/01&DateEnd=2081/01/31";
		/// <summary>
		/// The media name also becomes part of the output folder, the batch file names and the
		/// document paths asserted later, so changing it changes all those expected strings.
		/// </summary>
		const string Name = "副本81";

		// media '81' (a copy of '01') with three regions and a fixed section of two pages in region 01 on 2081/01/10
		static void MakeIssue()
		{
			// Rows left by an earlier run are removed before inserting, so the inserts cannot
			// collide; mMedia is cleared last, after every table that names the media.
			foreach (string t in new[] { "tAdvert", "tPages", "tSchedule", "mAdvertLocation", "mGenre", "mRegion", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID='81'");
			Site.CopyMedia("81", Name);
			// The adjustments drive the dialog values checked later: region 02 (series +1, date
			// +1) turns series 100 on 01/10 into 101 on 01/11, and region 03 (series +2, date +0)
			// gives 102 on 01/10.
			Site.Exec("insert into mRegion (NewsID,MediaID,RegionID,RegionName,RegionMark,SubTitle,CooPerater,SeriesAdjust,DateAdjust) values " +
				"('01','81','01','本紙','本','本紙版','本社',0,0),('01','81','02','東部','東','東部版','東支社',1,1),('01','81','03','西部','西','西部版','西支社',2,0)");
			Site.Exec("insert into mGenre (NewsID,MediaID,GenreID,GenreName,GenreFullName) values ('01','81','001','一面','総合一面'),('01','81','002','社会','社会面')");
			// LocateTop is kept in hundredths: the spread test expects location 01's 30000 to
			// appear as 300.00 in the manual file.
			Site.Exec("insert into mAdvertLocation (NewsID,MediaID,AdvertType,LocateID,Stages,LocateLeft,LocateTop,FrameTop,FrameHeight) values " +
				"('01','81','01','01',5,0,30000,25000,12000),('01','81','02','01',0,1000,2000,0,0)");
			// Series 100, volume 5 and issue 10 are the source values; the copies keep volume 5
			// and FixedID 1, while the margin file shows the adjusted series with volume 5 and
			// issue 10.
			Site.Exec("insert into tSchedule (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,SeriesID,FixedID,VolumeNumber,IssueNumber) " +
				"values ('01','81','01','2081-01-10','01','01','100','1','5','10')");
			// Page 01 has BuildBasis '7' and page 02 '0', yet both copies are expected to carry
			// '7', so the source value of page 02 is not carried over.
			Site.Exec("insert into tPages (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,ProcessID,GenreID,StyleID,ColorID,Stages,BuildBasis) values " +
				"('01','81','01','2081-01-10','01','01','01','A','001','01','01',0,'7'),('01','81','01','2081-01-10','01','01','02','A','002','01','01',5,'0')");
			// The inner advert sits on page 01 (genre 001) and the bottom advert on page 02 (genre
			// 002); their file names reappear in each genre's manual file.
			Site.Exec("insert into tAdvert (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,AdvertType,LocateID,ColorID,FileName,GenreID) values " +
				"('01','81','01','2081-01-10','01','01','01','02','01','01','inner81.eps','001'),('01','81','01','2081-01-10','01','01','02','01','01','01','bottom81.eps','002')");
		}

		/// <summary>
		/// Gives one "yyyy/mm/dd count" string per date for media '81' in one region, with no
		/// NewsID filter; two pages copied to 01/11 read as "2081/01/11 2".
		/// </summary>
		static string[] Rows(string table, string region) =>
			Site.Rows("select date_format(NewsDate,'%Y/%m/%d'), count(*) from " + table +
				" where MediaID='81' and RegionID=@p0 group by NewsDate", region).Select(r => string.Join(" ", r)).ToArray();

		[Fact]
		public void FixedSectionIsCopiedToTheCheckedRegionsWithItsFiles()
		{
			MakeIssue();
			Site.Clean("81", Name);
			var site = Site.Admin();

			// The link is written into HTML, so its ampersands are expected encoded as &amp;.
			Assert.Contains("DuplicateListR.aspx?NewsID=01&amp;MediaID=81&amp;RegionID=01&amp;DateBegin=2081/01/01",
				site.Get("Duplicate/DuplicateList.aspx?MediaID=81&DateBegin=2081/01/01&DateEnd=2081/01/31"));
			Assert.Contains("<option value=81 >" + Name, site.Get("Duplicate/DuplicateListL.aspx?NewsID=01&MediaID=81&RegionID=01"));
			// Media '82' is given a name with &, < and > to check that the media drop-down
			// HTML-encodes the option text.
			Site.Exec("delete from mRegion where NewsID='01' and MediaID='82'");
			Site.Exec("delete from mMedia where NewsID='01' and MediaID='82'");
			Site.CopyMedia("82", "東&西<版>");
			Site.Exec("insert into mRegion (NewsID,MediaID,RegionID,RegionName) values ('01','82','01','本紙')");
			Assert.Contains("<option value=82 >東&amp;西&lt;版&gt;</option>", site.Get("Duplicate/DuplicateListL.aspx?NewsID=01&MediaID=81&RegionID=01"));
			// The dialog link carries the source section's key and its SeriesID 100 from
			// tSchedule.
			string dialog = "DuplicateDialog.aspx?NewsID=01&MediaID=81&RegionID=01&NewsDate=2081/01/10&SectionID=01&EditionID=01&SeriesID=100";
			Assert.Contains(dialog, site.Get("Duplicate/DuplicateListR.aspx?" + Range));

			// regions 02 and 03 offered with their own date and series; the source region is not
			string html = site.Get("Duplicate/" + dialog);
			// 2081/01/10 plus region 02's DateAdjust of 1 gives 01/11, and series 100 plus
			// SeriesAdjust 1 gives 101.
			Assert.Contains("id=\"date02\" value=\"2081/01/11\"", html);
			Assert.Contains("id=\"series02\" value=\"101\"", html);
			// Region 03 has DateAdjust 0, so the date stays 01/10, while SeriesAdjust 2 gives 102.
			Assert.Contains("id=\"date03\" value=\"2081/01/10\"", html);
			Assert.Contains("id=\"series03\" value=\"102\"", html);
			// No checkbox is offered with the source region's value 01.
			Assert.DoesNotContain("value=\"01\" onclick", html);

			// both boxes checked: the form sends each list once per checked region
			html = site.Post("Duplicate/DuplicateUpdate.aspx", "txtNewsID", "01", "txtMediaID", "81", "txtRegionID", "01",
				"txtNewsDate", "2081/01/10", "txtSectionID", "01", "txtEditionID", "01",
				"txtDlcRegionID", "02", "txtDlcNewsDate", "2081/01/11", "txtDlcNSeriesID", "101",
				"txtDlcRegionID", "03", "txtDlcNewsDate", "2081/01/10", "txtDlcNSeriesID", "102");
			// The update page answers with a script that refreshes the opener; every successful
			// post in these tests is recognised by it.
			Assert.Contains("window.opener.goBack()", html);

			// Columns are region, date, series, volume and FixedID; the volume and FixedID of the
			// source come through unchanged.
			Assert.Equal(new[] { "02 2081/01/11 101 5 1", "03 2081/01/10 102 5 1" }, Site.Rows("select RegionID, date_format(NewsDate,'%Y/%m/%d'), " +
				"SeriesID, VolumeNumber, FixedID from tSchedule where MediaID='81' and RegionID<>'01' order by RegionID").Select(r => string.Join(" ", r)));
			Assert.Equal(new[] { "2081/01/11 2" }, Rows("tPages", "02"));
			// Region 03 keeps the source date because its DateAdjust is 0.
			Assert.Equal(new[] { "2081/01/10 2" }, Rows("tAdvert", "03"));
			Assert.Equal("7 7", string.Join(" ", Site.Rows("select BuildBasis from tPages where MediaID='81' and RegionID='02'").Select(r => r[0])));

			// The output folder is the EdiText setting, the media name and the target month and
			// day in full-width digits (０１１１ for 01/11).
			string dir = Site.SystemInfo("SDIGIInfo", "EdiText") + Name + "_０１１１/";
			string margin = Site.ReadSjis(dir + "一面_Ａ_margin.txt");
			// The margin text names the region with its mark in full-width brackets.
			Assert.Contains("東部（東）", margin);
			Assert.Contains("第101号　5巻　10号", margin);
			Assert.Contains("総合一面", margin);
			// The guide file for the 社会 genre holds media name, region name, full-width target
			// date and genre name.
			Assert.Contains("副本81 東部 ０１月１１日 社会", Site.ReadSjis(dir + "社会_Ａ_guide.txt"));
			// Each genre's manual file lists the advert files of its pages: bottom81 on page 02
			// (社会) and inner81 on page 01 (一面).
			Assert.Contains("bottom81.eps", Site.ReadSjis(dir + "社会_manual.txt"));
			Assert.Contains("inner81.eps", Site.ReadSjis(dir + "一面_manual.txt"));
			var batches = Directory.GetFiles(Site.SystemInfo("SDIGIInfo", "EdiBatch"), "basis_" + Name + "_*");
			Assert.Equal(4, batches.Length);
			// the page that BasisBuildJob made on 01/10 is copied to 01/11, and the triggers are loaded into the copy
			string copy = "/" + Name + "/０１月１１日/社会/００２Ａ１";
			// One batch must hold exactly these four commands in this order: create the target
			// date's group, duplicate the source document from 01/10 to 01/11, then load the
			// guideline and margin triggers into the copy.
			Assert.Contains(batches.Select(Site.ReadSjis), b => b == "CREATEGROUP /" + Name + "/０１月１１日/社会\n" +
				"DUPLICATEDOCUMENT /" + Name + "/０１月１０日/社会/００２Ａ１ " + copy + "\nLOADTRIGGER GUIDELINE " + copy + "\nLOADTRIGGER MARGIN " + copy + "\n");
			// Only files written for media '81' whose text begins with the [CommandInfo] header
			// count as queue entries.
			var queue = Site.Written("81", Name).Select(Site.ReadSjis).Where(q => q.StartsWith("[CommandInfo]")).ToList();
			Assert.Equal(4, queue.Count);
			// Neither the name nor the text of any written file may still hold a #NAME# style
			// placeholder, so every template token must have been filled.
			Assert.DoesNotContain(Site.Written("81", Name), f => System.Text.RegularExpressions.Regex.IsMatch(f + Site.ReadSjis(f), "#[A-Z_]+#"));
			Assert.Contains(queue, q => q.Contains("RegionID=02") && q.Contains("NewsDate=2081/01/11") && q.Contains("PageID=02"));

			// the copies are listed with their region
			html = site.Get("Duplicate/DuplicateListR.aspx?" + Range);
			// After the update the list links the copy with its adjusted date and series.
			Assert.Contains("RegionID=02&NewsDate=2081/01/11&SectionID=01&EditionID=01&SeriesID=101", html);
			Assert.Contains("東部", html);
		}

		[Fact]
		public void SpreadPageTakesTheNextPagesBottomAdvertAndAnInnerAdvertWithoutAFile()
		{
			MakeIssue();
			Site.Clean("81", Name);
			// page 02 is the B side of a spread (top 300.00); page 03's bottom advert sits at its own location (top 200.00)
			Site.Exec("update tPages set StyleID='04' where MediaID='81' and PageID='02'");
			Site.Exec("insert into tPages (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,ProcessID,GenreID,StyleID,ColorID,Stages,BuildBasis) values " +
				"('01','81','01','2081-01-10','01','01','03','A','001','01','01',5,'0')");
			// Location 02 with LocateTop 20000 is the position expected as 200.00 for page 03's
			// bottom advert.
			Site.Exec("insert into mAdvertLocation (NewsID,MediaID,AdvertType,LocateID,Stages,LocateLeft,LocateTop,FrameTop,FrameHeight) values ('01','81','01','02',5,0,20000,25000,12000)");
			// The inner advert on page 02 has a null FileName, which the manual still has to list.
			Site.Exec("insert into tAdvert (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,AdvertType,LocateID,ColorID,FileName,GenreID) values " +
				"('01','81','01','2081-01-10','01','01','03','01','02','01','bottom83.eps','001'), ('01','81','01','2081-01-10','01','01','02','02','02','01',null,'002')");
			// Only region 02 is checked, so only its 0111 folder is read below.
			string html = Site.Admin().Post("Duplicate/DuplicateUpdate.aspx", "txtNewsID", "01", "txtMediaID", "81", "txtRegionID", "01",
				"txtNewsDate", "2081/01/10", "txtSectionID", "01", "txtEditionID", "01",
				"txtDlcRegionID", "02", "txtDlcNewsDate", "2081/01/11", "txtDlcNSeriesID", "101");
			Assert.Contains("window.opener.goBack()", html);
			string manual = Site.ReadSjis(Site.SystemInfo("SDIGIInfo", "EdiText") + Name + "_０１１１/社会_manual.txt");
			// Page 02's own bottom advert keeps location 01's top, 30000 shown as 300.00.
			Assert.Matches("０２面　bottom81\\.eps　\\([0-9.]+,300\\.00\\)", manual);
			// Page 03's bottom advert is listed under page 02, at its own location's top of
			// 200.00.
			Assert.Matches("０２面　bottom83\\.eps　\\([0-9.]+,200\\.00\\)", manual);
			// An inner advert without a file still gets a line for page 02 with an empty name
			// before the position.
			Assert.Matches("インナー広告.*０２面　　\\(", manual);
		}

		[Fact]
		public void DeleteRemovesTheRegionsSectionOnly()
		{
			MakeIssue();
			foreach (string region in new[] { "02", "03" })
			{
				// The copies for regions 02 and 03 are made directly in SQL instead of through the
				// update page, so this test depends only on the list and delete behaviour.
				Site.Exec("insert into tSchedule (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,SeriesID,FixedID) " +
					"select NewsID,MediaID,@p0,NewsDate,SectionID,EditionID,SeriesID,FixedID from tSchedule where MediaID='81' and RegionID='01'", region);
				Site.Exec("insert into tPages (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,GenreID,StyleID,BuildBasis) " +
					"select NewsID,MediaID,@p0,NewsDate,SectionID,EditionID,PageID,GenreID,StyleID,'7' from tPages where MediaID='81' and RegionID='01'", region);
				Site.Exec("insert into tAdvert (NewsID,MediaID,RegionID,NewsDate,SectionID,EditionID,PageID,AdvertType,LocateID,FileName) " +
					"select NewsID,MediaID,@p0,NewsDate,SectionID,EditionID,PageID,AdvertType,LocateID,FileName from tAdvert where MediaID='81' and RegionID='01'", region);
			}
			var site = Site.Admin();
			string key = "NewsID=01&MediaID=81&RegionID=02&NewsDate=2081/01/10&SectionID=01&EditionID=01";
			string html = site.Get("Duplicate/DuplicateListR.aspx?" + Range);
			// The list offers a delete link for region 02 that carries the section key and the
			// date range, so the list can be redrawn after deleting.
			Assert.Contains("DuplicateListR.aspx?Action=delete&" + key + "&DateBegin=2081/01/01&DateEnd=2081/01/31", html);

			// The delete response is the redrawn list: region 02 must be gone, region 03 must
			// remain.
			html = site.Get("Duplicate/DuplicateListR.aspx?Action=delete&" + key + "&DateBegin=2081/01/01&DateEnd=2081/01/31");
			Assert.DoesNotContain("RegionID=02", html);
			Assert.Contains("RegionID=03", html);
			// Each of the three tables loses only region 02's rows; the source region and the
			// other copy keep theirs.
			foreach (string t in new[] { "tSchedule", "tPages", "tAdvert" })
			{
				Assert.Empty(Rows(t, "02"));
				Assert.NotEmpty(Rows(t, "01"));
				Assert.NotEmpty(Rows(t, "03"));
			}
		}
	}
}
