<%@ Page language="c#" Codebehind="OutputList.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.OutputList" %>
<% string strQuery = "?NewsID=" + m_strNewsID + "&MediaID=" + m_strMediaID + "&NewsDate=" + m_strNewsDate
	+ "&SectionID=" + m_strSectionID + "&EditionID=" + m_strEditionID; %>
<HTML>
	<HEAD>
		<title>出力</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<frameset cols="240,*">
		<frame name="OutputListL" src="OutputListL.aspx<%= strQuery %>&DateType=<%= m_strDateType %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>&Action=<%= m_strAction %>">
		<frame name="OutputListR" src="OutputListR.aspx<%= strQuery %>">
	</frameset>
</HTML>
