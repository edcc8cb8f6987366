<%@ Page language="c#" Codebehind="BasisList.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Basis.BasisList" %>
<HTML>
	<HEAD>
		<title>台紙作成</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="280,*">
		<frame name="BasisListL" src="BasisListL.aspx?NewsID=<%= m_strNewsID %>&MediaID=<%= m_strMediaID %>&RegionID=<%= m_strRegionID %>&DateType=<%= m_strDateType %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>&NewsDate=<%= m_strNewsDate %>&SectionID=<%= m_strSectionID %>&EditionID=<%= m_strEditionID %>">
		<frame name="BasisListR" src="BasisListR.aspx?NewsID=<%= m_strNewsID %>&MediaID=<%= m_strMediaID %>&NewsDate=<%= m_strNewsDate %>&SectionID=<%= m_strSectionID %>&EditionID=<%= m_strEditionID %>">
	</frameset>
</HTML>
