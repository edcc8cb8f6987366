<%@ Page language="c#" Codebehind="AdvertFind.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.AdvertFind" %>
<% string q = "NID=" + Server.UrlEncode(m_strNewsID) + "&MID=" + Server.UrlEncode(m_strMediaID) + "&RID=" + Server.UrlEncode(m_strRegionID)
	+ "&DTP=" + Server.UrlEncode(m_strDateType) + "&DTB=" + Server.UrlEncode(m_strDateBegin) + "&DTE=" + Server.UrlEncode(m_strDateEnd)
	+ "&SID=" + Server.UrlEncode(m_strSectionID) + "&EID=" + Server.UrlEncode(m_strEditionID); %>
<HTML>
	<HEAD>
		<title>広告入力</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="240,*">
		<frame name="L" src="AdvertFindL.aspx?<%= q %>">
<% if (m_strNewsDate == "") { %>		<frame name="R" src="AdvertDateListR.aspx?<%= q %>">
<% } else { %>		<frame name="R" src="AdvertPageListR.aspx?<%= q %>&NDT=<%= Server.UrlEncode(m_strNewsDate) %>">
<% } %>	</frameset>
</HTML>
