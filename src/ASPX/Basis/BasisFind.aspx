<%@ Page language="c#" Codebehind="BasisFind.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Basis.BasisFind" %>
<HTML>
	<HEAD>
		<title>台紙作成</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="280,*">
		<frame name="BasisFindL" src="BasisFindL.aspx?NewsID=<%= m_strNewsID %>&MediaID=<%= m_strMediaID %>&RegionID=<%= m_strRegionID %>&DateType=<%= m_strDateType %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>">
		<frame name="BasisFindR" src="BasisFindR.aspx?NewsID=<%= m_strNewsID %>&MediaID=<%= m_strMediaID %>&RegionID=<%= m_strRegionID %>&DateType=<%= m_strDateType %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>">
	</frameset>
</HTML>
