<%@ Page language="c#" Codebehind="BasisListL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.BasisListL" %>
<HTML>
	<HEAD>
		<title>台紙作成：発行</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%= m_strNewsName %> 台紙作成</h3>
		<table>
			<tr><td>媒体</td><td><%: m_strMediaName %></td></tr>
			<tr><td>日付</td><td><%= m_dtNewsDate.ToString("yyyy/MM/dd") %></td></tr>
			<tr><td>版</td><td><%= m_strSectionID %></td></tr>
			<tr><td>地域面</td><td><%= m_strEditionID %></td></tr>
			<tr><td>版連番</td><td><%= m_strSeriesID %></td></tr>
		</table>
		<a target="_top" href="BasisFind.aspx?NewsID=<%= m_strNewsID %>&MediaID=<%= m_strMediaID %>&DateType=<%= m_strDateType %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>">戻る</a>
	</body>
</HTML>
