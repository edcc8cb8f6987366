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
			string html = site.Post("MainMenu.aspx", "UserID", "admin", "Password", "admin");
			Assert.Equal(System.Net.HttpStatusCode.OK, site.Status);
			foreach (string link in new[] { "Schedule/ScheduleList.aspx", "Basis/BasisFind.aspx", "Output/OutputList.aspx",
				"ViewSchedule/ScheduleFind.aspx", "OutputStatus/OutputStatus.aspx", "ServiceLog/ServiceLog.htm", "Master/mMenu.aspx" })
				Assert.Contains("href=\"" + link + "\"", html);
			Assert.DoesNotContain("Notice/Notice.aspx", html);
		}

		[Fact]
		public void UserWithOneRightGoesStraightToIt()
		{
			Site.Exec("delete from mUsers where UserID='t_one'");
			Site.Exec("insert into mUsers (UserID, UserName, Password, CanOutput) values ('t_one', '出力係', 'pw', '1')");
			var site = new Site();
			site.Post("MainMenu.aspx", "UserID", "t_one", "Password", "pw");
			Assert.EndsWith("/ASPX/Output/OutputList.aspx", site.Location);
		}

		[Fact]
		public void WrongPasswordGoesBackToLogin()
		{
			var site = new Site();
			site.Post("MainMenu.aspx", "UserID", "admin", "Password", "wrong");
			Assert.EndsWith("/ASPX/login.aspx", site.Location);
		}
	}
}
