/*
 * Tests of the basis-building flow. MakeIssue creates a media with genres, styles, one issue and
 * four pages, each in a different build state. ListForm rebuilds the post a browser sends from
 * BasisListR's HTML. The tests check the text, batch and queue files written and the BuildBasis
 * marks, and that a media with a bad layout is refused with nothing written. One test also opens
 * the pages for a paper whose names are all null.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace PELMERIO.Tests
{
	// 台紙作成: BasisFind -> BasisFindR -> BasisList(R) -> BasisBuildJob, on media '41' and '42', dates in 2041
	public class BasisTests
	{
		/// <summary>
		/// {0} is the media ID. These are the five keys BasisListR's Page_Load reads from the
		/// request.
		/// </summary>
		const string Issue = "NewsID=01&MediaID={0}&NewsDate=2041/03/04&SectionID=01&EditionID=01";

		// media mid (a copy of '01' named name) with its genres, styles, one issue and four pages
		static void MakeIssue(string mid, string name)
		{
			// The deletes are limited to this media, so the two media IDs used by the tests do not
			// disturb each other.
			foreach (string t in new[] { "tPages", "tSchedule", "mGenre", "mStyle", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID=@p0", mid);
			Site.CopyMedia(mid, name);
			// The styles are copied so that StyleID '01' on the pages finds a name through
			// LoadData's mStyle join.
			Site.Exec("insert into mStyle (NewsID,MediaID,StyleID,StyleName) select NewsID,@p0,StyleID,StyleName from mStyle where NewsID='01' and MediaID='01'", mid);
			// File and folder names use the short GenreName, and the margin text contains
			// GenreFullName, which the build test checks.
			Site.Exec("insert into mGenre (NewsID,MediaID,GenreID,GenreName,GenreFullName) values " +
				"('01',@p0,'001','一面','総合一面'),('01',@p0,'002','経済','経済面'),('01',@p0,'003','文化','文化面'),('01',@p0,'004','社会','社会面')", mid);
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID,SeriesID,FixedID) values ('01',@p0,'2041-03-04','01','01','777','0')", mid);
			// page 03 was built before; page 04 has a 5-stage bottom advert
			Site.Exec("insert into tPages (NewsID,MediaID,NewsDate,SectionID,EditionID,PageID,ProcessID,GenreID,StyleID,AdvertHeight,BuildBasis) values " +
				"('01',@p0,'2041-03-04','01','01','01','A','001','01',0,'0'),('01',@p0,'2041-03-04','01','01','02','A','002','01',0,'0')," +
				"('01',@p0,'2041-03-04','01','01','03','A','003','01',0,'7'),('01',@p0,'2041-03-04','01','01','04','A','004','01',5,'0')", mid);
		}

		// the form of BasisListR as a browser posts it, with the boxes of the pages checked
		static string[] ListForm(string html, string makeMode, params string[] pages)
		{
			// The result alternates name and value, one pair per posted field.
			var fields = new List<string>();
			int row = 0;
			// The regex needs the exact attribute order of the generated hidden inputs and walks
			// them in page order.
			foreach (Match m in Regex.Matches(html, "<input type=\"hidden\" name=\"(\\w+)\" value=\"([^\"]*)\">"))
			{
				string name = m.Groups[1].Value, value = m.Groups[2].Value;
				if (name == "Marker")
				{
					// The row-th Marker input is paired with the row-th SetMarker call, so the two
					// must appear one-to-one in the same order. For a checked page the value is
					// its PageID and otherwise "", so with "01" and "04" checked, page 02 posts
					// "".
					var page = Regex.Matches(html, "SetMarker\\(this, \\d+, '(\\d+)'\\)")[row++].Groups[1].Value;
					value = pages.Contains(page) ? page : "";
				}
				fields.Add(name);
				fields.Add(value);
			}
			// MakeMode goes last, after the list's own hidden fields.
			fields.Add("MakeMode");
			fields.Add(makeMode);
			return fields.ToArray();
		}

		[Fact]
		public void BuildWritesTriggersBatchesAndQueueAndMarksPages()
		{
			MakeIssue("41", "台紙41");
			Site.Clean("41", "台紙41");
			var site = Site.Admin();

			// The find frame passes NewsID and MediaID on to its result frame.
			Assert.Contains("src=\"BasisFindR.aspx?NewsID=01&MediaID=41", site.Get("Basis/BasisFind.aspx?MediaID=41&DateBegin=2041/03/01&DateEnd=2041/03/31"));
			string found = site.Get("Basis/BasisFindR.aspx?NewsID=01&MediaID=41&RegionID=01&DateType=&DateBegin=2041/03/01&DateEnd=2041/03/31");
			string link = "BasisList.aspx?NewsID=01&MediaID=41&RegionID=01&DateType=&DateBegin=2041/03/01&DateEnd=2041/03/31&NewsDate=2041/03/04&SectionID=01&EditionID=01";
			Assert.Contains(link, found);
			Assert.Contains("src=\"BasisListR.aspx?" + string.Format(Issue, "41") + "\"", site.Get("Basis/" + link));
			string list = site.Get("Basis/BasisListR.aspx?" + string.Format(Issue, "41"));
			// "社会" is page 04's genre name, which reaches the list through the left join on
			// mGenre.
			Assert.Contains("社会", list);

			// pages 01, 03 (built before) and 04 checked; "未作成の面のみ" leaves 03 alone
			string done = site.Post("Basis/BasisBuildJob.aspx", ListForm(list, "3", "01", "03", "04"));
			Assert.Contains("台紙作成を依頼しました", done);

			// The text folder is the media name plus the month and day written in full-width
			// digits. Batch file names use ASCII digits instead.
			string text = Site.SystemInfo("SDIGIInfo", "EdiText") + "台紙41_０３０４/";
			Assert.Contains("総合一面", Site.ReadSjis(text + "一面_Ａ_margin.txt"));
			Assert.Contains("社会面", Site.ReadSjis(text + "社会_Ａ_margin.txt"));
			// Page 04, with AdvertHeight 5, gets a guide file, while page 01, with 0, gets none.
			Assert.True(File.Exists(text + "社会_Ａ_guide.txt"));
			Assert.False(File.Exists(text + "一面_Ａ_guide.txt"));
			// Page 03 was already built and mode "3" skipped it, so no file exists for its genre.
			Assert.False(File.Exists(text + "文化_Ａ_margin.txt"));
			var batches = Directory.GetFiles(Site.SystemInfo("SDIGIInfo", "EdiBatch"), "basis_台紙41_0304_*");
			// Batch names split on '_' put the genre at index 3, after "basis", the media name and
			// the month and day.
			Assert.Equal(new[] { "一面", "社会" }, batches.Select(f => Path.GetFileName(f).Split('_')[3]).OrderBy(s => s));
			string batch = Site.ReadSjis(batches.Single(f => f.Contains("社会")));
			Assert.Contains("LOADTRIGGER GUIDELINE /台紙41/０３月０４日/社会/００４Ａ１", batch);
			// Each built page leaves one queue file, and the one for page 04 names that page's
			// batch file.
			var queue = Site.Written("41", "台紙41").Select(Site.ReadSjis).Where(q => q.StartsWith("[CommandInfo]")).ToList();
			Assert.Equal(2, queue.Count);
			Assert.Contains(queue, q => q.Contains("PageID=04") && q.Contains("Run=sdigibatch " + Path.GetFileName(batches.Single(f => f.Contains("社会")))));

			var rows = Site.Rows("select PageID, BuildBasis, BuildBasisTime is not null from tPages where MediaID='41' order by PageID");
			// Each column is PageID, BuildBasis, and whether BuildBasisTime is set. Built pages 01
			// and 04 went from '0' to '7' with a time. Skipped page 03 keeps '7' with no time, and
			// unchecked page 02 is untouched.
			Assert.Equal(new[] { "01 7 1", "02 0 0", "03 7 0", "04 7 1" }, rows.Select(r => string.Join(" ", r)));
			// The list now shows the built pages as requested.
			Assert.Contains("作成依頼済", site.Get("Basis/BasisListR.aspx?" + string.Format(Issue, "41")));
		}

		[Fact]
		public void BasisPagesOpenForAPaperAndMediaSavedWithoutNames()
		{
			foreach (string t in new[] { "tSchedule", "mMedia", "mNewsName" })
				Site.Exec("delete from " + t + " where NewsID='93'");
			// Paper 93 is given a null name and date type, and its media a null name, to check
			// that the pages still render.
			Site.Exec("insert into mNewsName (NewsID,NewsName,DateType) values ('93',null,null)");
			Site.Exec("insert into mMedia (NewsID,MediaID,MediaName) values ('93','43',null)");
			Site.Exec("insert into tSchedule (NewsID,MediaID,NewsDate,SectionID,EditionID) values ('93','43','2041-03-04','01','01')");
			var site = Site.Admin();
			Assert.Contains("<option value=\"43\"", site.Get("Basis/BasisFindL.aspx?NewsID=93&MediaID=43"));
			Assert.Contains("発行日", site.Get("Basis/BasisFindR.aspx?NewsID=93&MediaID=43&RegionID=01&DateType=&DateBegin=2041/03/01&DateEnd=2041/03/31"));
			Assert.Contains("<td>媒体</td>", site.Get("Basis/BasisListL.aspx?NewsID=93&MediaID=43&NewsDate=2041/03/04&SectionID=01&EditionID=01"));
			// The deletes at the start of the test also clear rows left by a run that failed
			// before this point.
			foreach (string t in new[] { "tSchedule", "mMedia", "mNewsName" })
				Site.Exec("delete from " + t + " where NewsID='93'");
		}

		[Fact]
		public void MediaWithLayoutBelowOneIsRefusedAndNothingWritten()
		{
			MakeIssue("42", "台紙42");
			Site.Clean("42", "台紙42");
			// A StageSpacing of 0.5, below one, must make the build refuse.
			Site.Exec("update mMedia set StageSpacing=0.5 where NewsID='01' and MediaID='42'");
			var site = Site.Admin();
			string list = site.Get("Basis/BasisListR.aspx?" + string.Format(Issue, "42"));

			string html = site.Post("Basis/BasisBuildJob.aspx", ListForm(list, "0", "01", "04"));
			Assert.Contains("組体裁情報が正しく登録されていません", html);
			Assert.DoesNotContain("台紙作成を依頼しました", html);
			// A refused build writes no file and leaves BuildBasis at '0'.
			Assert.Empty(Site.Written("42", "台紙42"));
			Assert.Equal("0", (string)Site.Scalar("select BuildBasis from tPages where MediaID='42' and PageID='01'"));
		}
	}
}
