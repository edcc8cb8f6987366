using Xunit;

namespace PELMERIO.Tests
{
	// 連絡事項入力: Notice.aspx for user 't_notice', dates in 2062
	public class NoticeTests
	{
		/// <summary>
		/// "as string" turns a DBNull into null, so a released lock reads as null.
		/// </summary>
		static string LockUser() => Site.Scalar("select LockUser from tNotice where NewsDate='2062-03-04'") as string;

		[Fact]
		public void SavedNoticeIsShownInTheScheduleViewAndItsLockRefusesOthers()
		{
			Site.Exec("delete from tNotice where year(NewsDate)=2062");
			Site.Exec("delete from mUsers where UserID='t_notice'");
			Site.Exec("insert into mUsers (UserID, UserName, Password, CanEditNotice) values ('t_notice', '連絡係', 'pw', '1')");
			var site = Site.Login("t_notice", "pw");
			Assert.EndsWith("/ASPX/Notice/Notice.aspx", site.Location);

			// opening a date takes its lock, and a second user is refused while it is held
			Assert.Contains("name=\"LockDate\" value=\"2062/03/04\"", site.Get("Notice/Notice.aspx?NewsDate=2062/3/4"));
			Assert.Equal("t_notice", LockUser());
			var admin = Site.Admin();
			Assert.Contains("<td>t_notice</td><td>127.0.0.1</td>", admin.Get("Master/mLockInfo/mLockInfo.aspx"));
			// The refused page carries no NoticeValue field, and the lock stays with its holder.
			string refused = admin.Get("Notice/Notice.aspx?NewsDate=2062/03/04");
			Assert.Contains("他のユーザーが連絡事項を入力中です", refused);
			Assert.DoesNotContain("NoticeValue", refused);
			Assert.Equal("t_notice", LockUser());

			// 登録 saves the notice, clears the lock and goes back to the menu
			string html = site.Post("Notice/Notice.aspx", "ACT", "SAVE", "LockDate", "2062/03/04", "NewsDate", "2062/03/04", "NoticeValue", "輪転機点検 <15時>");
			Assert.Contains("action=\"../MainMenu.aspx\"", html);
			Assert.Null(LockUser());
			Assert.Contains("連絡事項：輪転機点検 <15時>", admin.Get("ViewSchedule/ScheduleViewR1.aspx?NewsDate=2062/03/04"));
		}
	}
}
