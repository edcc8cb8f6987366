<%@ Page language="c#" Codebehind="OutputStatus.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.OutputStatus.OutputStatus" %>
<HTML>
	<HEAD>
		<title>出力状況</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="260,*">
		<frame name="L" src="OutputStatusL.aspx?NI=<%= Server.UrlEncode(m_strNewsID) %>&MI=<%= Server.UrlEncode(m_strMediaID) %>&DT=<%= Server.UrlEncode(m_strDateType) %>&DB=<%= Server.UrlEncode(m_strDateBegin) %>&DE=<%= Server.UrlEncode(m_strDateEnd) %>">
<% if (m_strNewsDate == null || m_strNewsDate == "") { %>		<frame name="R" src="OutputStatusFindR.aspx?NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaID=<%= Server.UrlEncode(m_strMediaID) %>&DateBegin=<%= Server.UrlEncode(m_strDateBegin) %>&DateEnd=<%= Server.UrlEncode(m_strDateEnd) %>">
<% } else { %>		<frame name="R" src="OutputStatusR.aspx?NI=<%= Server.UrlEncode(m_strNewsID) %>&MI=<%= Server.UrlEncode(m_strMediaID) %>&NewsDate=<%= Server.UrlEncode(m_strNewsDate) %>&SI=<%= Server.UrlEncode(m_strSectionID) %>&EI=<%= Server.UrlEncode(m_strEditionID) %>">
<% } %>	</frameset>
</HTML>
