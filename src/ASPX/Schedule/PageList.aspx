<%@ Page language="c#" Codebehind="PageList.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.PageList" %>
<%
	string strQuery = "NewsID=" + Server.UrlEncode(m_strNewsID) + "&MediaID=" + Server.UrlEncode(m_strMediaID)
		+ "&DateType=" + Server.UrlEncode(m_strDateType) + "&DateBegin=" + Server.UrlEncode(m_strDateBegin)
		+ "&DateEnd=" + Server.UrlEncode(m_strDateEnd) + "&NewsDate=" + Server.UrlEncode(m_strNewsDate)
		+ "&SectionID=" + Server.UrlEncode(m_strSectionID) + "&EditionID=" + Server.UrlEncode(m_strEditionID)
		+ "&SeriesID=" + Server.UrlEncode(m_strSeriesID);
%>
<HTML>
	<HEAD>
		<title>面構成（頁）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset rows="150,*">
		<frame name="PageListL" src="PageListL.aspx?<%= strQuery %>">
		<frame name="PageListR" src="PageListR.aspx?<%= strQuery %>">
	</frameset>
</HTML>
