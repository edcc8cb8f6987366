<%@ Page language="c#" Codebehind="ScheduleList.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ScheduleList" %>
<HTML>
	<HEAD>
		<title>面構成</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="240,*">
		<frame name="ScheduleListL" src="ScheduleListL.aspx?NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaID=<%= Server.UrlEncode(m_strMediaID) %>&DateType=<%= Server.UrlEncode(m_strDateType) %>&DateBegin=<%= Server.UrlEncode(m_strDateBegin) %>&DateEnd=<%= Server.UrlEncode(m_strDateEnd) %>">
		<frame name="ScheduleListR" src="ScheduleListR.aspx?NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaID=<%= Server.UrlEncode(m_strMediaID) %>&DateType=<%= Server.UrlEncode(m_strDateType) %>&DateBegin=<%= Server.UrlEncode(m_strDateBegin) %>&DateEnd=<%= Server.UrlEncode(m_strDateEnd) %>">
	</frameset>
</HTML>
