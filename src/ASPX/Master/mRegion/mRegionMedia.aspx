<%@ Page language="c#" Codebehind="mRegionMedia.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mRegion.mRegionMedia" %>
<HTML>
	<HEAD>
		<title>地域　媒体選択</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>地域　<%= m_strNewsName %></h3>
		<table border="1">
			<tr><th>ID</th><th>媒体名</th><th>発行間隔</th><th>段数</th><th>地域数</th></tr>
<% while (m_sqlDR.Read()) { %>			<tr><td><%= m_sqlDR["MediaID"] %></td><td><a href="mRegion.aspx?NID=<%= m_strNewsID %>&MID=<%= m_sqlDR["MediaID"] %>"><%: m_sqlDR["MediaName"] %></a></td><td><%= m_sqlDR["PressInterval"] %></td><td><%= m_sqlDR["StageCount"] %></td><td><%= m_sqlDR["RegionCount"] %></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="../mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
