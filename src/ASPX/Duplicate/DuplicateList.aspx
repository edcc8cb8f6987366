<%@ Page language="c#" Codebehind="DuplicateList.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.DuplicateList" %>
<HTML>
	<HEAD>
		<title>副本</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="240,*">
		<frame name="L" src="DuplicateListL.aspx?NewsID=<%= m_strNewsID %>&amp;MediaID=<%= m_strMediaID %>&amp;RegionID=<%= m_strRegionID %>">
		<frame name="R" src="DuplicateListR.aspx?NewsID=<%= m_strNewsID %>&amp;MediaID=<%= m_strMediaID %>&amp;RegionID=<%= m_strRegionID %>&amp;DateBegin=<%= m_strDateBegin %>&amp;DateEnd=<%= m_strDateEnd %>">
	</frameset>
</HTML>
