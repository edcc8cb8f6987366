/*
 * Checks login: the seeded admin reaches the main menu with its links, a user with a single right
 * is sent straight to that right's screen, and a wrong password leads back to the login page.
 */
using Xunit;

namespace PELMERIO.Tests
{
	public class LoginTests
	{
		[Fact]
		public void SeededUserGetsTheMenuWithItsLinks()
		{
			var site = new Site();
			Assert.Contains("name=\"UserID\"", site.Get("login.aspx"));
			// Posting the credentials to the menu page is what logs in.
			string html = site.Post("MainMenu.aspx", "UserID", "admin", "Password", "admin");
			Assert.Equal(System.Net.HttpStatusCode.OK, site.Status);

			// a page's way back to the menu posts the session's user again
			string left = site.Get("ServiceLog/ServiceLogL.aspx");
			Assert.Contains("<form name=\"MenuForm\" method=\"post\" action=\"../MainMenu.aspx\" target=\"_top\">", left);
			// The hidden UserID and Password taken from the left frame are posted back, and both
			// menus must then list the same eight links.
			string back = site.Post("MainMenu.aspx", "UserID", Field(left, "UserID"), "Password", Field(left, "Password"));
			foreach (string menu in new[] { html, back })
				foreach (string link in new[] { "Schedule/ScheduleList.aspx", "Basis/BasisFind.aspx", "Output/OutputList.aspx", "Notice/Notice.aspx",
					"ViewSchedule/ScheduleFind.aspx", "OutputStatus/OutputStatus.aspx", "ServiceLog/ServiceLog.htm", "Master/mMenu.aspx" })
					Assert.Contains("href=\"" + link + "\"", menu);
		}

		/// <summary>
		/// Returns the raw value of the first input with that name, or an empty string when none
		/// matches.
		/// </summary>
		static string Field(string html, string name) =>
			System.Text.RegularExpressions.Regex.Match(html, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value;

		[Fact]
		public void UserWithOneRightGoesStraightToIt()
		{
			Site.Exec("delete from mUsers where UserID='t_one'");
			// The user has only CanOutput set, so the redirect must go to the output list.
			Site.Exec("insert into mUsers (UserID, UserName, Password, CanOutput) values ('t_one', '出力係', 'pw', '1')");
			var site = Site.Login("t_one", "pw");
			Assert.EndsWith("/ASPX/Output/OutputList.aspx", site.Location);
		}

		[Fact]
		public void WrongPasswordGoesBackToLogin()
		{
			var site = Site.Login("admin", "wrong");
			Assert.EndsWith("/ASPX/login.aspx", site.Location);
		}
	}
}
