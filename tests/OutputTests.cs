/*
 * Sets up an issue of media '51' with two processes and three pages. It then walks the CTP output
 * flow: the list frames, then a post to OutputJob. It checks what the job writes: page status in
 * tPages, .bat files in the batch folder, request files in the command queue, and a contents file.
 * The folders come from Site.SystemInfo. Files from earlier runs are deleted or snapshotted first,
 * so only this run's output is counted. The second test removes the media master and expects the
 * job to be refused without marking any page.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// CTP output: Output/OutputList.aspx (frames OutputListL, OutputListR) -> OutputJob.aspx
	public class OutputTests
	{
		const string Date = "2051/03/01";

		// media '51' with two processes (A, B); section 01 edition 01 of 2051/03/01 with pages
		// 01 (colour, genre 総合 in A, 別刷 in B) and 02 (mono, A only)
		static void MakeIssue()
		{
			foreach (string table in new[] { "tPages", "tSchedule", "mGenre", "mStyle", "mMedia" })
				Site.Exec("delete from " + table + " where NewsID='01' and MediaID='51'");
			// Copies media '01's output command templates, so the written .bat lines follow them;
			// External2ID 'T51' shows up in the output file names.
			Site.Exec("insert into mMedia (NewsID, MediaID, MediaName, ProcessCount, External2ID, OutPutCommandPlane,"
				+ " OutPutCommandSpread, OutPutCommandPlaneColor, OutPutCommandSpreadColor)"
				+ " select NewsID, '51', '試験', 2, 'T51', OutPutCommandPlane, OutPutCommandSpread,"
				+ " OutPutCommandPlaneColor, OutPutCommandSpreadColor from mMedia where NewsID='01' and MediaID='01'");
			Site.Exec("insert into mStyle (NewsID, MediaID, StyleID, StyleName) values ('01', '51', '01', '通常')");
			Site.Exec("insert into mGenre (NewsID, MediaID, GenreID, GenreName) values ('01', '51', '001', '総合'), ('01', '51', '002', '別刷')");
			Site.Exec("insert into tSchedule (NewsID, MediaID, NewsDate, SectionID, EditionID) values ('01', '51', @p0, '01', '01')", Date);
			// Each entry is PageID, ProcessID, GenreID and ColorID; ColorID '02' is listed as CMYK
			// and '01' as K.
			foreach (var p in new[] { new[] { "01", "A", "001", "02" }, new[] { "02", "A", "001", "01" }, new[] { "01", "B", "002", "02" } })
				Site.Exec("insert into tPages (NewsID, MediaID, NewsDate, SectionID, EditionID, PageID, ProcessID, GenreID, StyleID, ColorID)"
					+ " values ('01', '51', @p0, '01', '01', @p1, @p2, @p3, '01', @p4)", Date, p[0], p[1], p[2], p[3]);
		}

		[Fact]
		public void OutputListToOutputJobWritesFilesAndMarksPages()
		{
			MakeIssue();
			string queue = Site.SystemInfo("BatchJobInfo", "CommandQueuePath");
			string batch = Site.SystemInfo("SDIGIInfo", "EdiBatch");
			// The contents file name is built from DB_, the media name, the date and _01.
			string contents = Site.SystemInfo("ContextExtract", "OrderFilePath") + "DB_試験20510301_01.txt";
			// Old .bat files for this media are deleted, so each Single() below finds exactly the
			// file this run wrote.
			foreach (string f in Directory.GetFiles(batch, "output_試験_*"))
				File.Delete(f);
			// Snapshot of the queue folder, used later to pick out only the new request files.
			var before = Directory.GetFiles(queue).ToHashSet();
			File.Delete(contents);

			var site = Site.Admin();
			string frames = site.Get("Output/OutputList.aspx?MediaID=51&NewsDate=" + Date + "&SectionID=01&EditionID=01");
			string query = "?NewsID=01&MediaID=51&NewsDate=" + Date + "&SectionID=01&EditionID=01";
			Assert.Contains("src=\"OutputListR.aspx" + query + "\"", frames);
			Assert.Contains("試験", site.Get("Output/OutputListL.aspx" + query));
			string list = site.Get("Output/OutputListR.aspx" + query);
			// A marker is made of the page, process, genre name and colour, plus a last field.
			Assert.Contains("value=\"01:A:総合:CMYK:01\"", list);
			Assert.Contains("value=\"02:A:総合:K:01\"", list);
			Assert.Contains("value=\"01:B:別刷:CMYK:01\"", list);
			// Page 02 has no process B row, so it has no marker.
			Assert.DoesNotContain("02:B:", list);

			// the browser posts the hidden empty Marker and each checked box
			string done = site.Post("Output/OutputJob.aspx", "NewsID", "01", "MediaID", "51", "NewsDate", Date, "SectionID", "01",
				"EditionID", "01", "Marker", "", "Marker", "01:A:総合:CMYK:01", "Marker", "02:A:総合:K:01");
			// The job answers by sending the browser back to the right-hand list.
			Assert.Contains("OutputListR.aspx" + query, done);

			var status = Site.Rows("select PageID, ProcessID, CTPOutStatK from tPages where MediaID='51' order by ProcessID, PageID");
			// Only the two checked pages get status 7; page 01 of process B stays empty.
			Assert.Equal(new[] { "01 A 7", "02 A 7", "01 B " }, status.Select(r => string.Join(" ", r)));

			string colour = Site.ReadSjis(Directory.GetFiles(batch, "output_試験_0301_総合_A_CMYK(*).bat").Single());
			// The file name in the output carries 0302, one day after the 2051/03/01 issue.
			Assert.Equal("OUTPUT PLANE CMYK /試験/０３月０１日/総合/００１Ａ １ CMYK T51_A_0302_01_001-面.PS", colour.Trim());
			Assert.StartsWith("OUTPUT PLANE K ", Site.ReadSjis(Directory.GetFiles(batch, "output_試験_0301_総合_A_K(*).bat").Single()));

			var requests = Directory.GetFiles(queue).Where(f => !before.Contains(f)).Select(Site.ReadSjis).ToList();
			// One request is written for each checked page.
			Assert.Equal(2, requests.Count);
			string mono = requests.Single(r => r.Contains("PageID=02"));
			Assert.Contains("Type=2", mono);
			// The run line names the page's .bat file, including its generated (tmp…) part.
			Assert.Matches(@"Run=sdigibatch output_試験_0301_総合_A_K\(tmp\w+\)\.bat", mono);
			Assert.Contains("MediaID=51", mono);
			Assert.Contains("SubFolder=mono", mono);
			Assert.Contains("FileName=T51_A_0302_01_002-面.PS", mono);

			// The header is the date and the media name. It is followed by one line for every page
			// of the section, including the unchecked page 01 of process B, numbered 001 to 003 in
			// the order shown.
			Assert.Equal(new[] { "20510301:試験",
				"／試験／０３月０１日／別刷／００１面：別刷：Ｂ１版:／００１面：別刷：Ｂ１版／:001:001:別刷:001:1:0",
				"／試験／０３月０１日／総合／００１面：総合：Ａ１版:／００１面：総合：Ａ１版／:002:001:総合:001:1:0",
				"／試験／０３月０１日／総合／００２面：総合：Ａ１版:／００２面：総合：Ａ１版／:003:001:総合:001:1:0" },
				Site.ReadSjis(contents).Replace("\r", "").TrimEnd().Split('\n'));

			// a list drawn before the genre was renamed: its marker no longer names the page's genre and is refused
			Site.Exec("update mGenre set GenreName='総合面' where MediaID='51' and GenreID='001'");
			// Snapshot of both folders; the refused post must leave them exactly as they are.
			var written = Directory.GetFiles(batch).Concat(Directory.GetFiles(queue)).ToHashSet();
			done = site.Post("Output/OutputJob.aspx", "NewsID", "01", "MediaID", "51", "NewsDate", Date, "SectionID", "01",
				"EditionID", "01", "Marker", "", "Marker", "01:A:総合:CMYK:01");
			// The marker still says 総合 while the genre is now 総合面, so the job refuses it.
			Assert.Contains("パラメータが正しくありません", done);
			Assert.Equal(written, Directory.GetFiles(batch).Concat(Directory.GetFiles(queue)).ToHashSet());
		}

		[Fact]
		public void OutputJobRefusesAMediaWithoutMaster()
		{
			MakeIssue();
			// The schedule and pages stay, but the media master row is gone.
			Site.Exec("delete from mMedia where NewsID='01' and MediaID='51'");
			string html = Site.Admin().Post("Output/OutputJob.aspx", "NewsID", "01", "MediaID", "51", "NewsDate", Date,
				"SectionID", "01", "EditionID", "01", "Marker", "01:A:総合:CMYK:01");
			Assert.Contains("媒体マスターが使用できません", html);
			// The refused job leaves the page status null.
			Assert.Equal(DBNull.Value, Site.Scalar("select CTPOutStatK from tPages where MediaID='51' and PageID='01' and ProcessID='A'"));
		}
	}
}
