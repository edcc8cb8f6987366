<%@ Page language="c#" Codebehind="AdvertEditL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Advert.AdvertEditL" %>
<HTML>
	<HEAD>
		<title>広告入力 面情報</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%= m_strNewsName %></h3>
		<table>
			<tr><td>媒体</td><td><%: m_strMediaName %></td></tr>
			<tr><td>発行日</td><td><%= m_dtNewsDate.ToString("yyyy/MM/dd") %></td></tr>
			<tr><td>セクション</td><td><%= m_strSectionID %></td></tr>
			<tr><td>版</td><td><%= m_strEditionID %></td></tr>
			<tr><td>面</td><td><%= m_nPageOffset + Convert.ToInt32(m_strPageID) %></td></tr>
			<tr><td>面名</td><td><%= m_strGenreName %></td></tr>
			<tr><td>スタイル</td><td><%= m_strStyleName %></td></tr>
			<tr><td>色</td><td><%= m_strKijiColor %></td></tr>
		</table>
		<input type="button" value="登録" onclick="top.Save()">
		<input type="button" value="戻る" onclick="top.OnBack(true)">
	</body>
</HTML>
