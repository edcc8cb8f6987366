<%@ Page language="c#" AutoEventWireup="false" %>
<HTML>
	<HEAD>
		<title>マスタ管理</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// 新聞設定の画面を開く
		function openSetting(url)
		{
			window.open(url + "?NID=<%= PELMERIO.Constants.IDS_NEWSID %>", "mSetting", "width=640,height=560,resizable=yes,scrollbars=yes");
		}
		// 設定画面が保存後に呼ぶ
		function goBack()
		{
			location.replace("mMenu.aspx");
		}
		</script>
	</HEAD>
	<body>
		<h3>マスタ管理</h3>
		<ul>
			<li><a href="mMedia/mMedia.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>">媒体</a></li>
			<li><a href="mStyle/mStyle.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>&MID=<%= PELMERIO.Constants.IDS_MEDIAID %>">版型</a></li>
			<li><a href="mGenre/mGenreMedia.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>">面名</a></li>
			<li><a href="mColor/mColor.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>">色</a></li>
			<li><a href="mPattern/mPatternMedia.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>">パターン</a></li>
			<li><a href="mRegion/mRegionMedia.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>">地域</a></li>
			<li><a href="mCalendar/mCalendarMedia.aspx?NID=<%= PELMERIO.Constants.IDS_NEWSID %>">カレンダー</a></li>
			<li><a href="mUsers.aspx">ユーザー</a></li>
			<li><a href="mLockInfo/mLockInfo.aspx">ロック情報</a></li>
		</ul>
		<h4>新聞設定</h4>
		<ul>
			<li><a href="javascript:openSetting('mNewsName/mNewsName.aspx')">新聞名</a></li>
			<li><a href="javascript:openSetting('mNewsName/mEdigazou.aspx')">広告画像パス</a></li>
			<li><a href="javascript:openSetting('mNewsName/mEdibatch.aspx')">バッチ</a></li>
			<li><a href="javascript:openSetting('mNewsName/mServer.aspx')">サーバー</a></li>
			<li><a href="javascript:openSetting('mNewsName/mTrigger.aspx')">トリガー</a></li>
			<li><a href="javascript:openSetting('mNewsName/mScheduleSendInfo.aspx')">予定送信</a></li>
		</ul>
		<form name="MenuForm" method="post" action="../MainMenu.aspx">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メインメニュー</a>
		</form>
	</body>
</HTML>
