<%@ Page language="c#" Codebehind="mGenreMedia.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mGenre.mGenreMedia" %>
<HTML>
	<HEAD>
		<title>面名　媒体選択</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>面名　<%= m_strNewsName %></h3>
		<table border="1">
			<tr><th>ID</th><th>媒体名</th><th>発行間隔</th><th>面名数</th></tr>
<% while (m_sqlDR.Read()) { %>			<tr><td><%= m_sqlDR["MediaID"] %></td><td><a href="mGenre.aspx?NID=<%= m_strNewsID %>&MID=<%= m_sqlDR["MediaID"] %>"><%: m_sqlDR["MediaName"] %></a></td><td><%= m_sqlDR["PressInterval"] %></td><td><%= m_sqlDR["GenreCount"] %></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="../mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
