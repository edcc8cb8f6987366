/*
 * Exercises the user master pages against the live site and the mUsers table. Each test first
 * deletes the users whose ID starts with t13_. It then posts the entry form as admin and checks
 * both the script the page returns and the row that was stored. Menu logs in on a fresh Site, so
 * the links on the menu show which rights a user has. A refused login instead ends with the login
 * page URL.
 */
using Xunit;

namespace PELMERIO.Tests
{
	// ユーザー管理: Master/mUsers.aspx -> mUserEdit.aspx -> mUser/mUserEntry.aspx; own users t13_*
	public class UserTests
	{
		static string Menu(string user, string password)
		{
			var site = new Site();
			// On a refused login the Location ends with login.aspx, which the EndsWith checks rely
			// on. When there is no redirect, Location is null and the concatenation adds nothing.
			return site.Post("MainMenu.aspx", "UserID", user, "Password", password) + site.Location;
		}

		[Fact]
		public void UserIsAddedChangedAndDeletedAndSeesOnlyItsRights()
		{
			// The backslash escapes the underscore, which would otherwise match any single
			// character in LIKE.
			Site.Exec("delete from mUsers where UserID like 't13\\_%'");
			var site = Site.Admin();
			Assert.Contains("function goBack()", site.Get("Master/mUsers.aspx"));
			Assert.Contains("name=\"UID\" value=\"\"", site.Get("Master/mUserEdit.aspx?UID="));

			// An empty UID makes this an insert and an empty ACTION a save. Only the checked boxes
			// are sent, as a browser would send them.
			string html = site.Post("Master/mUser/mUserEntry.aspx", "UID", "", "ACTION", "", "UserID", "t13_a", "UserName", "出力係", "Password", "pw1",
				"Comment", "試験", "chkOutput", "1", "chkViewSchedule", "1");
			Assert.Contains("window.opener.goBack();window.close();", html);
			// Every right that was not posted is stored as '0'. In this column order, only
			// CanOutput and CanViewSchedule hold '1'.
			Assert.Equal(new[] { "t13_a", "出力係", "pw1", "試験", "0", "0", "1", "0", "1", "0", "0", "0", "0", "0", "0" },
				Site.Rows("select UserID,UserName,Password,Remark,CanBuildPage,CanMakeMount,CanOutput,CanEditNotice,CanViewSchedule,CanViewOutputStatus," +
					"CanViewServiceLog,CanFixBuildedPage,CanReoutput,CanEditMaster,CanEditUser from mUsers where UserID='t13_a'")[0]);
			Assert.Contains("<td>出力係</td><td><BR></td><td>○</td><td><BR></td><td>○</td>", site.Get("Master/mUsers.aspx"));
			html = Menu("t13_a", "pw1");
			Assert.Contains("href=\"Output/OutputList.aspx\"", html);
			Assert.Contains("href=\"ViewSchedule/ScheduleFind.aspx\"", html);
			// Splitting on "<li>" yields one more part than there are occurrences, so this asserts
			// exactly two menu entries, one per granted right.
			Assert.Equal(2, html.Split("<li>").Length - 1);

			// the edit form shows the user; rights and password changed
			html = site.Get("Master/mUserEdit.aspx?UID=t13_a");
			Assert.Contains("name=\"UID\" value=\"t13_a\"", html);
			Assert.Contains("name=\"chkOutput\" value=\"1\" checked>", html);
			Assert.DoesNotContain("name=\"chkBuildPage\" value=\"1\" checked>", html);
			site.Post("Master/mUser/mUserEntry.aspx", "UID", "t13_a", "ACTION", "", "UserID", "t13_a", "UserName", "面建て係", "Password", "pw2",
				"Comment", "", "chkBuildPage", "1", "chkEditMaster", "1");
			Assert.Equal(new[] { "面建て係", "pw2", "1", "0", "0", "1" },
				Site.Rows("select UserName,Password,CanBuildPage,CanOutput,CanViewSchedule,CanEditMaster from mUsers where UserID='t13_a'")[0]);
			Assert.EndsWith("/ASPX/login.aspx", Menu("t13_a", "pw1"));
			html = Menu("t13_a", "pw2");
			Assert.Contains("href=\"Schedule/ScheduleList.aspx\"", html);
			Assert.Contains("href=\"Master/mMenu.aspx\"", html);
			Assert.Equal(2, html.Split("<li>").Length - 1);

			html = site.Post("Master/mUser/mUserEntry.aspx", "UID", "t13_a", "ACTION", "DEL", "UserID", "t13_a");
			Assert.Contains("window.opener.goBack();window.close();", html);
			// count(*) may come back in a type other than long, so the value is converted before
			// it is compared.
			Assert.Equal(0L, Convert.ToInt64(Site.Scalar("select count(*) from mUsers where UserID='t13_a'")));
			Assert.EndsWith("/ASPX/login.aspx", Menu("t13_a", "pw2"));
		}

		[Fact]
		public void NewUserWithATakenIdIsRefused()
		{
			Site.Exec("delete from mUsers where UserID like 't13\\_%'");
			// CanEditUser is left out, so it stays NULL, and Rows reports it as null.
			Site.Exec("insert into mUsers (UserID,UserName,Password,CanOutput) values ('t13_b','既存','pw','1')");
			var site = Site.Admin();
			string html = site.Post("Master/mUser/mUserEntry.aspx", "UID", "", "ACTION", "", "UserID", "t13_b", "UserName", "別人", "Password", "x", "chkEditUser", "1");
			Assert.Contains("既に同じ名前にユーザーが登録されています", html);
			// The refused post left every value as seeded, including the null right.
			Assert.Equal(new[] { "既存", "pw", "1", null }, Site.Rows("select UserName,Password,CanOutput,CanEditUser from mUsers where UserID='t13_b'")[0]);

			// renaming another user to the taken ID fails: the page says so, without the exception or the SQL
			Site.Exec("insert into mUsers (UserID,UserName,Password) values ('t13_c','改名','pw')");
			// UID names the row being edited (t13_c), while UserID asks for the ID that t13_b
			// already holds.
			html = site.Post("Master/mUser/mUserEntry.aspx", "UID", "t13_c", "ACTION", "", "UserID", "t13_b", "UserName", "改名", "Password", "pw");
			Assert.Equal("クエリーの実行に失敗しました。", html.Trim());
			Assert.Equal("改名", Site.Scalar("select UserName from mUsers where UserID='t13_c'"));
		}
	}
}
