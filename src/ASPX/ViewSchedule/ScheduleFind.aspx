<%@ Page language="c#" Codebehind="ScheduleFind.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.ViewSchedule.ScheduleFind" %>
<HTML>
	<HEAD>
		<title>予定表示</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="260,*">
		<frame name="L" src="ScheduleFindL.aspx?DateType=<%= Server.UrlEncode(m_strDateType) %>&DateBegin=<%= Server.UrlEncode(m_strDateBegin) %>&DateEnd=<%= Server.UrlEncode(m_strDateEnd) %>">
		<frame name="R" src="about:blank">
	</frameset>
</HTML>
