/*
 * Drives the media master pages as an administrator and checks each post against the database rows
 * behind it. Each test works on its own media id under paper '01': the first uses '10', and the
 * others use '11' and '12'. Each test first deletes the rows left from earlier runs, so a rerun
 * starts from the same state. A successful post to an edit page answers with the Closed script.
 * The tests assert that script first and then read the saved values back with Site.Rows and from
 * the rendered pages.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// 媒体・版型・広告位置マスタ (Master/mMedia, mStyle, mAdvert) on media '10' to '12'
	public class MediaMasterTests
	{
		/// <summary>
		/// Script that the edit pages return when a post succeeds; asserting it tells a saved post
		/// apart from a page that was drawn again.
		/// </summary>
		const string Closed = "window.opener.goBack();window.close();";

		// media mid as a plain copy of media '01', without styles or advert locations
		static void MakeMedia(string mid, string name)
		{
			// Clears advert locations and styles before the media row, so that the copy starts
			// empty and the list assertions see only this run's rows.
			foreach (string t in new[] { "mAdvertLocation", "mStyle", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID=@p0", mid);
			Site.CopyMedia(mid, name);
		}

		[Fact]
		public void MediaIsAddedWithStylesChangedGivenPathsAndDeleted()
		{
			// Removes media '10' and its styles from any earlier run, so that the insert posted
			// below creates them fresh.
			foreach (string t in new[] { "mStyle", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID='10'");
			Site.Exec("delete from mStyle where NewsID='02'");
			Site.Exec("insert into mStyle (NewsID,MediaID,StyleID,StyleName) values ('02','00','01','他紙')");	// another paper's lower media
			var site = Site.Admin();
			Assert.Contains("mMedia_edit.aspx?NID=01&MID=", site.Get("Master/mMedia/mMedia.aspx?NID=01"));
			Assert.Contains("name=\"txtMediaID\" value=\"10\"", site.Get("Master/mMedia/mMedia_edit.aspx?NID=01&MID=10"));

			string[] form = { "NID", "01", "MID", "10", "txtMediaID", "10", "txtMediaName", "試験媒体10", "txtPressID", "P10",
				"txtOutPutCommandPlane", "out #FILE#", "txtProcessCount", "2", "txtPaperHeight", "545", "txtPaperWidth", "406.5",
				"txtStageCount", "15", "txtStageSpacing", "1.5", "txtSwitchGenreList", "001,002" };
			// The same form is posted for insert and update; only the appended ACT pair differs.
			Assert.Contains(Closed, site.Post("Master/mMedia/mMedia_edit.aspx", form.Concat(new[] { "ACT", "insert" }).ToArray()));
			// txtPressID is stored as External2ID, and a width of 406.5 reads back as "406.50".
			// PaperHeight is posted but not checked.
			Assert.Equal(new[] { "試験媒体10", "P10", "out #FILE#", "2", "406.50", "15", "001,002" }, Site.Rows(
				"select MediaName,External2ID,OutPutCommandPlane,ProcessCount,PaperWidth,StageCount,SwitchGenreList from mMedia where NewsID='01' and MediaID='10'")[0]);
			// the styles of the first media are copied
			string styles = "select StyleID,StyleName,IsDefault,ShortName,ExternalID from mStyle where NewsID='01' and MediaID={0} order by StyleID";
			// {0} takes either a quoted media id or a subquery.
			var copied = Site.Rows(string.Format(styles, "'10'"));
			Assert.NotEmpty(copied);
			// The new media gets the styles of the lowest media id of paper '01' that has any, row
			// for row.
			Assert.Equal(Site.Rows(string.Format(styles, "(select min(MediaID) from mStyle where NewsID='01')")), copied);
			// Drops the other paper's style again once the copy has been checked.
			Site.Exec("delete from mStyle where NewsID='02'");
			Assert.Contains("<td>試験媒体10</td>", site.Get("Master/mMedia/mMedia.aspx?NID=01"));

			form[7] = "試験媒体10改";
			form[19] = "12";
			Assert.Contains(Closed, site.Post("Master/mMedia/mMedia_edit.aspx", form.Concat(new[] { "ACT", "update" }).ToArray()));
			// The update changes the existing row; it does not add a second one.
			Assert.Equal(new[] { "試験媒体10改", "12" }, Site.Rows("select MediaName,StageCount from mMedia where NewsID='01' and MediaID='10'")[0]);
			string edit = site.Get("Master/mMedia/mMedia_edit.aspx?NID=01&MID=10");
			Assert.Contains("name=\"txtMediaName\" value=\"試験媒体10改\"", edit);
			Assert.Contains("name=\"txtStageCount\" value=\"12\"", edit);

			// basis paths
			Assert.Contains("name=\"txtRightPage\"", site.Get("Master/mMedia/mMediaBasis.aspx?NID=01&MID=10"));
			// ACT=ENT on the basis page writes seven path columns of the same mMedia row.
			Assert.Contains(Closed, site.Post("Master/mMedia/mMediaBasis.aspx", "NID", "01", "MID", "10", "ACT", "ENT",
				"txtRightPage", "/b/right.edi", "txtLeftPage", "/b/left.edi", "txtSpreadA", "/b/a.edi", "txtSpreadB", "/b/b.edi",
				"txtSpreadC", "/b/c.edi", "txtHead", "/b/head.edi", "txtTail", "/b/tail.edi"));
			Assert.Equal(new[] { "/b/right.edi", "/b/left.edi", "/b/a.edi", "/b/b.edi", "/b/c.edi", "/b/head.edi", "/b/tail.edi" }, Site.Rows(
				"select BasisPathRightPage,BasisPathLeftPage,BasisPathSpreadA,BasisPathSpreadB,BasisPathSpreadC,BasisPathHead,BasisPathTail " +
				"from mMedia where NewsID='01' and MediaID='10'")[0]);
			Assert.Contains("name=\"txtHead\" value=\"/b/head.edi\"", site.Get("Master/mMedia/mMediaBasis.aspx?NID=01&MID=10"));

			// nombre and guideline paths
			Assert.Contains(Closed, site.Post("Master/mMedia/mTrigger.aspx", "NID", "01", "MID", "10", "ACT", "ENT",
				"txtNombrePathRight", "/n/r.edi", "txtNombrePathLeft", "/n/l.edi", "txtNombrePathSpread", "/n/s.edi",
				"txtNombrePathHead", "/n/h.edi", "txtNombrePathTail", "/n/t.edi", "txtGuidelinePath", "/g/guide.edi"));
			// The nombre and guideline paths land in the mMedia row too, one column for each
			// field.
			Assert.Equal(new[] { "/n/r.edi", "/n/l.edi", "/n/s.edi", "/n/h.edi", "/n/t.edi", "/g/guide.edi" }, Site.Rows(
				"select NombrePathRight,NombrePathLeft,NombrePathSpread,NombrePathHead,NombrePathTail,GuidelinePath " +
				"from mMedia where NewsID='01' and MediaID='10'")[0]);
			Assert.Contains("name=\"txtGuidelinePath\" value=\"/g/guide.edi\"", site.Get("Master/mMedia/mTrigger.aspx?NID=01&MID=10"));

			Assert.Contains(Closed, site.Post("Master/mMedia/mMedia_edit.aspx", "NID", "01", "MID", "10", "ACT", "delete"));
			Assert.Equal(0L, Site.Scalar("select count(*) from mMedia where NewsID='01' and MediaID='10'"));
			Assert.Equal(0L, Site.Scalar("select count(*) from mStyle where NewsID='01' and MediaID='10'"));
			Assert.DoesNotContain("試験媒体10", site.Get("Master/mMedia/mMedia.aspx?NID=01"));
		}

		[Fact]
		public void StyleOfAMediaIsAddedChangedAndDeleted()
		{
			// Media '11' starts with no styles, so the list offers SID=01 as the next new style.
			MakeMedia("11", "試験媒体11");
			var site = Site.Admin();
			string list = site.Get("Master/mStyle/mStyle.aspx?NID=01&MID=11");
			Assert.Contains("mStyleEdit.aspx?NID=01&MID=11&SID=01", list);
			Assert.Contains("name=\"txtStyleID\" value=\"01\"", site.Get("Master/mMedia/mStyle/mStyleEdit.aspx?NID=01&MID=11&SID=01"));
			// The style editor must still render after the media name has been set to null.
			Site.Exec("update mMedia set MediaName=null where NewsID='01' and MediaID='11'");	// a media saved without a name
			Assert.Contains("name=\"txtStyleID\" value=\"01\"", site.Get("Master/mMedia/mStyle/mStyleEdit.aspx?NID=01&MID=11&SID=01"));

			Assert.Contains(Closed, site.Post("Master/mMedia/mStyle/mStyleEdit.aspx", "NID", "01", "MID", "11", "ACT", "insert",
				"txtStyleID", "01", "txtStyleName", "通常11", "txtShortName", "通11", "chkIsDefault", "1", "txtExternalID", "E1"));
			string styles = "select StyleName,ShortName,IsDefault,ExternalID from mStyle where NewsID='01' and MediaID='11' and StyleID='01'";
			// The checked box is stored as "1", and the list shows that default as ◎.
			Assert.Equal(new[] { "通常11", "通11", "1", "E1" }, Site.Rows(styles)[0]);
			list = site.Get("Master/mStyle/mStyle.aspx?NID=01&MID=11");
			Assert.Contains("<td>通常11</td><td>通11</td><td>◎</td>", list);
			// With style 01 saved, the list offers SID=02 next.
			Assert.Contains("SID=02", list);

			// unchecked box: no longer the default
			Assert.Contains(Closed, site.Post("Master/mMedia/mStyle/mStyleEdit.aspx", "NID", "01", "MID", "11", "ACT", "update",
				"txtStyleID", "01", "txtStyleName", "見開き11", "txtShortName", "見11", "txtExternalID", "E2"));
			// An unchecked box is not posted at all, so IsDefault becomes null rather than "0".
			Assert.Equal(new[] { "見開き11", "見11", null, "E2" }, Site.Rows(styles)[0]);
			string edit = site.Get("Master/mMedia/mStyle/mStyleEdit.aspx?NID=01&MID=11&SID=01");
			Assert.Contains("name=\"txtStyleName\" value=\"見開き11\"", edit);
			Assert.DoesNotContain("checked", edit);

			// A delete needs only the keys and txtStyleID.
			Assert.Contains(Closed, site.Post("Master/mMedia/mStyle/mStyleEdit.aspx", "NID", "01", "MID", "11", "ACT", "delete", "txtStyleID", "01"));
			Assert.Empty(Site.Rows(styles));
			Assert.DoesNotContain("見開き11", site.Get("Master/mStyle/mStyle.aspx?NID=01&MID=11"));
		}

		[Fact]
		public void AdvertLocationsOfAMediaAreAddedChangedAndDeleted()
		{
			// The new media has no advert locations, so both advert types 01 and 02 offer LID=01.
			MakeMedia("12", "試験媒体12");
			var site = Site.Admin();
			string list = site.Get("Master/mMedia/mAdvert/mAdvert.aspx?NID=01&MID=12");
			Assert.Contains("mAdvertEdit.aspx?NID=01&MID=12&AID=01&LID=01", list);
			Assert.Contains("mAdvertEdit.aspx?NID=01&MID=12&AID=02&LID=01", list);

			string edit = "Master/mMedia/mAdvert/mAdvertEdit.aspx";
			Assert.Contains(Closed, site.Post(edit, "NID", "01", "MID", "12", "AID", "01", "LID", "01", "ACT", "ENT", "txtLocateName", "全5段",
				"txtExternalID", "B5", "txtStages", "5", "txtLeft", "0", "txtTop", "25.5", "txtFrameTop", "0", "txtFrameHeight", "17.29", "PageStyle", "00"));
			Assert.Contains(Closed, site.Post(edit, "NID", "01", "MID", "12", "AID", "02", "LID", "01", "ACT", "ENT", "txtLocateName", "記事中1",
				"txtExternalID", "I1", "txtStages", "1", "txtLeft", "0.29", "txtTop", "1.15", "txtFrameTop", "2", "txtFrameHeight", "4", "PageStyle", "02"));
			string rows = "select AdvertType,LocateID,LocateName,ExternalID,Stages,LocateLeft,LocateTop,FrameTop,FrameHeight,PageStyle " +
				"from mAdvertLocation where NewsID='01' and MediaID='12' order by AdvertType,LocateID";
			// Positions are stored multiplied by 100 as whole numbers: 25.5 becomes 2550, 17.29
			// becomes 1729, 0.29 becomes 29 and 2 becomes 200. Stages is stored as posted.
			Assert.Equal(new[] {
				new[] { "01", "01", "全5段", "B5", "5", "0", "2550", "0", "1729", "00" },
				new[] { "02", "01", "記事中1", "I1", "1", "29", "115", "200", "400", "02" } }, Site.Rows(rows));
			list = site.Get("Master/mMedia/mAdvert/mAdvert.aspx?NID=01&MID=12");
			Assert.Contains("<td>全5段</td><td>B5</td><td>5</td>", list);
			// The list divides by 100 again, so 29 and 115 show as 0.29 and 1.15.
			Assert.Contains("<td>0.29</td><td>1.15</td>", list);
			// After LID 01 is used for each type, the list offers LID=02 for both.
			Assert.Contains("AID=01&LID=02", list);
			Assert.Contains("AID=02&LID=02", list);
			// The edit form shows the stored 2550 as 25.50, with two decimals.
			Assert.Contains("name=\"txtTop\" value=\"25.50\"", site.Get(edit + "?NID=01&MID=12&AID=01&LID=01"));

			Assert.Contains(Closed, site.Post(edit, "NID", "01", "MID", "12", "AID", "01", "LID", "01", "ACT", "ENT", "txtLocateName", "全7段",
				"txtExternalID", "B7", "txtStages", "7", "txtLeft", "0", "txtTop", "18", "txtFrameTop", "0", "txtFrameHeight", "24.5", "PageStyle", "01"));
			Assert.Equal(new[] { "01", "01", "全7段", "B7", "7", "0", "1800", "0", "2450", "01" }, Site.Rows(rows)[0]);
			// The update replaced the type 01 row, so there are still two rows in total.
			Assert.Equal(2, Site.Rows(rows).Count);

			// a field left empty is refused with a message; nothing is saved
			string refused = site.Post(edit, "NID", "01", "MID", "12", "AID", "01", "LID", "01", "ACT", "ENT", "txtLocateName", "全9段",
				"txtExternalID", "B9", "txtStages", "", "txtLeft", "0", "txtTop", "18", "txtFrameTop", "0", "txtFrameHeight", "24.5", "PageStyle", "01");
			Assert.Contains("段数・位置は数値で入力してください", refused);
			Assert.Equal(new[] { "01", "01", "全7段", "B7", "7", "0", "1800", "0", "2450", "01" }, Site.Rows(rows)[0]);

			// ACT=DEL removes one location; both are deleted before the table is checked empty.
			Assert.Contains(Closed, site.Post(edit, "NID", "01", "MID", "12", "AID", "01", "LID", "01", "ACT", "DEL"));
			Assert.Contains(Closed, site.Post(edit, "NID", "01", "MID", "12", "AID", "02", "LID", "01", "ACT", "DEL"));
			Assert.Empty(Site.Rows(rows));
			Assert.DoesNotContain("全7段", site.Get("Master/mMedia/mAdvert/mAdvert.aspx?NID=01&MID=12"));
		}
	}
}
