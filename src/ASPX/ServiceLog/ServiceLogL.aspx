<%@ Page language="c#" Codebehind="ServiceLogL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.ServiceLog.ServiceLogL" %>
<HTML>
	<HEAD>
		<title>サービスログ 検索</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="get" action="ServiceLogR.aspx" target="R">
			<p>日付（yyyy/mm/dd）</p>
			<input type="text" name="DTB" size="10" value="<%= DateTime.Today.ToString("yyyy/MM/dd") %>"> ～
			<input type="text" name="DTE" size="10" value="<%= DateTime.Today.ToString("yyyy/MM/dd") %>">
			<p>ログ種別（カンマ区切り、空欄はすべて）</p>
			<input type="text" name="LTP">
			<p>結果（カンマ区切り、空欄はすべて）</p>
			<input type="text" name="RES"><br>
			<input type="submit" value="検索">
		</form>
		<form name="MenuForm" method="post" action="../MainMenu.aspx" target="_top">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メニューへ</a>
		</form>
	</body>
</HTML>
