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
		<a href="../MainMenu.aspx" target="_top">メニューへ</a>
	</body>
</HTML>
