/*
 * Exercises the master-maintenance screens for genres, colours and regions by posting their edit
 * forms through an admin session, then checking both the stored rows and the list pages. MakeMedia
 * rebuilds media '13' or '14' with no genres or regions before each genre or region test, and the
 * colour test first clears ColorID '90' to '99'. A successful post is recognised by the Closed
 * script in the reply; a refused post shows a message, does not close the popup and leaves the
 * stored row as it was.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// 面名・色・地域マスタ (Master/mGenre, mColor, mRegion) on media '13' and '14', colour '90'
	public class GenreColorRegionMasterTests
	{
		/// <summary>
		/// Script fragment the edit popups return after a successful save or delete.
		/// </summary>
		const string Closed = "window.opener.goBack();";

		// media mid as a plain copy of media '01', without genres or regions
		static void MakeMedia(string mid, string name)
		{
			// Genres and regions are deleted along with the media so the fresh copy starts with
			// none; the media list then counts 0 genres.
			foreach (string t in new[] { "mGenre", "mRegion", "mMedia" })
				Site.Exec("delete from " + t + " where NewsID='01' and MediaID=@p0", mid);
			Site.CopyMedia(mid, name);
		}

		/// <summary>
		/// Name/value pairs for mGenreEdit: GID is the ID being edited and txtGenreID the ID to
		/// store, which lets an update change the ID. The other fields derive from name, e.g. 政治
		/// gives 政治面 and /b/政治R.edi; paths posted empty are expected back as NULL.
		/// </summary>
		static string[] GenreForm(string act, string gid, string newGid, string name) => new[] { "NID", "01", "MID", "13", "GID", gid, "ACT", act,
			"txtGenreID", newGid, "txtGenreName", name, "txtGenreFullName", name + "面", "txtBasisPathRight", "/b/" + name + "R.edi",
			"txtBasisPathLeft", "/b/L.edi", "txtBasisPathSpreadA", "", "txtBasisPathSpreadB", "", "txtBasisPathSpreadC", "", "txtBasisPathHead", "",
			"txtBasisPathTail", "", "txtNombrePathRight", "/n/" + name + "R.edi", "txtNombrePathLeft", "", "txtNombrePathSpread", "",
			"txtNombrePathHead", "", "txtNombrePathTail", "" };

		const string Genres = "select GenreID,GenreName,GenreFullName,BasisPathRight,BasisPathLeft,BasisPathSpreadA,NombrePathRight " +
			"from mGenre where NewsID='01' and MediaID='13' order by GenreID";

		[Fact]
		public void GenreOfAMediaIsAddedChangedAndDeleted()
		{
			MakeMedia("13", "試験媒体13");
			var site = Site.Admin();
			// The media list row shows the genre count, 0 here and 1 after the insert.
			Assert.Contains("<a href=\"mGenre.aspx?NID=01&MID=13\">試験媒体13</a></td><td>日刊</td><td>0</td>", site.Get("Master/mGenre/mGenreMedia.aspx?NID=01"));
			Assert.Contains("mGenreEdit.aspx?NID=01&MID=13&GID=001", site.Get("Master/mGenre/mGenre.aspx?NID=01&MID=13"));
			Assert.Contains("name=\"txtGenreID\" value=\"001\"", site.Get("Master/mGenre/mGenreEdit.aspx?NID=01&MID=13&GID=001"));

			Assert.Contains(Closed, site.Post("Master/mGenre/mGenreEdit.aspx", GenreForm("insert", "001", "001", "政治")));
			// BasisPathSpreadA was posted as an empty string and must be stored as NULL.
			Assert.Equal(new[] { new[] { "001", "政治", "政治面", "/b/政治R.edi", "/b/L.edi", null, "/n/政治R.edi" } }, Site.Rows(Genres));
			Assert.Contains("<td>001</td><td>政治</td><td>政治面</td>", site.Get("Master/mGenre/mGenre.aspx?NID=01&MID=13"));
			Assert.Contains("試験媒体13</a></td><td>日刊</td><td>1</td>", site.Get("Master/mGenre/mGenreMedia.aspx?NID=01"));

			// the ID changes with the rest
			Assert.Contains(Closed, site.Post("Master/mGenre/mGenreEdit.aspx", GenreForm("update", "001", "005", "国際")));
			Assert.Equal(new[] { new[] { "005", "国際", "国際面", "/b/国際R.edi", "/b/L.edi", null, "/n/国際R.edi" } }, Site.Rows(Genres));
			Assert.Contains("name=\"txtNombrePathRight\" value=\"/n/国際R.edi\"", site.Get("Master/mGenre/mGenreEdit.aspx?NID=01&MID=13&GID=005"));

			// A delete post needs only the key fields and the action.
			Assert.Contains(Closed, site.Post("Master/mGenre/mGenreEdit.aspx", "NID", "01", "MID", "13", "GID", "005", "ACT", "delete"));
			Assert.Empty(Site.Rows(Genres));
			Assert.DoesNotContain("国際", site.Get("Master/mGenre/mGenre.aspx?NID=01&MID=13"));
		}

		[Fact]
		public void GenreIDAlreadyTakenIsRefused()
		{
			MakeMedia("13", "試験媒体13");
			Site.Exec("insert into mGenre (NewsID,MediaID,GenreID,GenreName) values ('01','13','001','一面')");
			var site = Site.Admin();
			// Posting an insert with a GenreID already in use must show the refusal message
			// instead of closing the popup.
			string html = site.Post("Master/mGenre/mGenreEdit.aspx", GenreForm("insert", "001", "001", "政治"));
			Assert.Contains("指定された面名ＩＤで登録できません。", html);
			Assert.DoesNotContain(Closed, html);
			// The existing row keeps its name, so the refused insert wrote nothing.
			Assert.Equal("一面", Site.Scalar("select GenreName from mGenre where NewsID='01' and MediaID='13' and GenreID='001'"));
		}

		[Fact]
		public void ColourIsAddedChangedAndDeleted()
		{
			// ColorID is compared as text here, so '90' to '99' covers every two-character test
			// ID.
			Site.Exec("delete from mColor where NewsID='01' and ColorID between '90' and '99'");
			var site = Site.Admin();
			Assert.Contains("mColorEdit.aspx?NID=01&CID=", site.Get("Master/mColor/mColor.aspx?NID=01"));
			// The edit page for an ID not yet stored still carries that CID in its form.
			Assert.Contains("name=\"CID\" value=\"90\"", site.Get("Master/mColor/mColorEdit.aspx?NID=01&CID=90"));

			string colour = "select ColorName,PlaneC,PlaneM,PlaneY,PlaneK from mColor where NewsID='01' and ColorID='90'";
			// ENT both inserts and updates; only checked planes are posted, and unposted ones are
			// stored as 0, giving C,M,Y,K = 0,1,1,0.
			Assert.Contains(Closed, site.Post("Master/mColor/mColorEdit.aspx", "NID", "01", "CID", "90", "ACT", "ENT",
				"txtColorName", "試験赤", "chkPlaneM", "1", "chkPlaneY", "1"));
			Assert.Equal(new[] { "試験赤", "0", "1", "1", "0" }, Site.Rows(colour)[0]);
			// The list marks each set plane with ○ and leaves the cell empty otherwise; the
			// whitespace between the cells must match the page exactly.
			Assert.Contains("<td>90</td><td>試験赤</td>\n\t\t\t\t<td></td><td>○</td><td>○</td><td></td>", site.Get("Master/mColor/mColor.aspx?NID=01"));

			// Saving again on the same CID replaces all four planes, so M and Y, no longer posted,
			// drop to 0.
			Assert.Contains(Closed, site.Post("Master/mColor/mColorEdit.aspx", "NID", "01", "CID", "90", "ACT", "ENT",
				"txtColorName", "試験藍", "chkPlaneC", "1", "chkPlaneK", "1"));
			Assert.Equal(new[] { "試験藍", "1", "0", "0", "1" }, Site.Rows(colour)[0]);
			string edit = site.Get("Master/mColor/mColorEdit.aspx?NID=01&CID=90");
			// The edit form shows a set plane with the checked attribute and an unset one without
			// it.
			Assert.Contains("name=\"chkPlaneC\" value=\"1\" checked", edit);
			Assert.Contains("name=\"chkPlaneM\" value=\"1\">", edit);

			Assert.Contains(Closed, site.Post("Master/mColor/mColorEdit.aspx", "NID", "01", "CID", "90", "ACT", "DEL"));
			Assert.Empty(Site.Rows(colour));
			Assert.DoesNotContain("試験藍", site.Get("Master/mColor/mColor.aspx?NID=01"));
		}

		[Fact]
		public void RegionOfAMediaIsAddedChangedAndDeleted()
		{
			MakeMedia("14", "試験媒体14");
			var site = Site.Admin();
			Assert.Contains("<a href=\"mRegion.aspx?NID=01&MID=14\">試験媒体14</a>", site.Get("Master/mRegion/mRegionMedia.aspx?NID=01"));
			Assert.Contains("mRegionEdit.aspx?NID=01&MID=14&RID=01", site.Get("Master/mRegion/mRegion.aspx?NID=01&MID=14"));
			Assert.Contains("name=\"RID\" value=\"01\"", site.Get("Master/mRegion/mRegionEdit.aspx?NID=01&MID=14&RID=01"));

			string region = "select RegionID,RegionName,RegionMark,SubTitle,CooPerater,SeriesAdjust,DateAdjust from mRegion where NewsID='01' and MediaID='14'";
			// SeriesAdjust and DateAdjust are posted as text and stored as numbers.
			Assert.Contains(Closed, site.Post("Master/mRegion/mRegionEdit.aspx", "NID", "01", "MID", "14", "RID", "01", "ACT", "insert",
				"txtRegionName", "北部版", "txtRegionMark", "北", "txtSubTitle", "北部", "txtCooPerater", "北販売", "txtSeriesAdjust", "0", "txtDateAdjust", "0"));
			Assert.Equal(new[] { "01", "北部版", "北", "北部", "北販売", "0", "0" }, Site.Rows(region)[0]);
			Assert.Contains("<td>01</td><td>北部版</td><td>北</td>", site.Get("Master/mRegion/mRegion.aspx?NID=01&MID=14"));
			Assert.Contains("試験媒体14</a></td><td>日刊</td><td>11</td><td>1</td>", site.Get("Master/mRegion/mRegionMedia.aspx?NID=01"));

			// The update accepts a negative adjustment such as -2.
			Assert.Contains(Closed, site.Post("Master/mRegion/mRegionEdit.aspx", "NID", "01", "MID", "14", "RID", "01", "ACT", "update",
				"txtRegionName", "南部版", "txtRegionMark", "南", "txtSubTitle", "南部", "txtCooPerater", "南販売", "txtSeriesAdjust", "-2", "txtDateAdjust", "1"));
			Assert.Equal(new[] { "01", "南部版", "南", "南部", "南販売", "-2", "1" }, Site.Rows(region)[0]);
			Assert.Contains("name=\"txtSeriesAdjust\" value=\"-2\"", site.Get("Master/mRegion/mRegionEdit.aspx?NID=01&MID=14&RID=01"));
			// an adjustment left empty is refused with a message; the region stays as saved
			Assert.Contains("号数調整・日付調整は数値で入力してください", site.Post("Master/mRegion/mRegionEdit.aspx", "NID", "01", "MID", "14", "RID", "01",
				"ACT", "update", "txtRegionName", "西部版", "txtRegionMark", "西", "txtSubTitle", "西部", "txtCooPerater", "西販売", "txtSeriesAdjust", "", "txtDateAdjust", "1"));
			// The refused update left every column as saved by the previous post.
			Assert.Equal(new[] { "01", "南部版", "南", "南部", "南販売", "-2", "1" }, Site.Rows(region)[0]);

			Assert.Contains(Closed, site.Post("Master/mRegion/mRegionEdit.aspx", "NID", "01", "MID", "14", "RID", "01", "ACT", "delete",
				"txtRegionName", "南部版", "txtSeriesAdjust", "-2", "txtDateAdjust", "1"));
			Assert.Empty(Site.Rows(region));
			Assert.DoesNotContain("南部版", site.Get("Master/mRegion/mRegion.aspx?NID=01&MID=14"));
		}
	}
}
