<%@ Page language="c#" Codebehind="ScheduleFindL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.ViewSchedule.ScheduleFindL" %>
<%@ Import Namespace="System.Data" %>
<HTML>
	<HEAD>
		<title>予定表示 検索</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="get" action="ScheduleFindR.aspx" target="R">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="DateType" value="<%= m_strDateType %>">
			<p>媒体</p>
<% foreach (DataRow row in m_dtViewSchedule.Rows) { %>			<input type="checkbox" name="MediaGroup" value="'<%= row["MediaID"] %>'"><%: row["MediaName"] %><br>
<% } %>			<p>部（空白区切り）</p>
			<input type="text" name="SectionGroup">
			<p>発行日</p>
			<input type="text" name="DateBegin" size="10" value="<%= m_strDateBegin %>"> ～
			<input type="text" name="DateEnd" size="10" value="<%= m_strDateEnd %>"><br>
			<input type="submit" value="検索">
		</form>
		<form name="MenuForm" method="post" action="../MainMenu.aspx" target="_top">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メニューへ</a>
		</form>
	</body>
</HTML>
