<%@ Page language="c#" Codebehind="mMediaBasis.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mMediaBasis" %>
<HTML>
	<HEAD>
		<title>台紙パス</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>台紙パス　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<form name="Form1" method="post" action="mMediaBasis.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="ACT" value="ENT">
			<table>
				<tr><td>右ページ</td><td><input type="text" name="txtRightPage" value="<%= m_strRightPage %>" size="60"></td></tr>
				<tr><td>左ページ</td><td><input type="text" name="txtLeftPage" value="<%= m_strLeftPage %>" size="60"></td></tr>
				<tr><td>見開きA</td><td><input type="text" name="txtSpreadA" value="<%= m_strSpreadA %>" size="60"></td></tr>
				<tr><td>見開きB</td><td><input type="text" name="txtSpreadB" value="<%= m_strSpreadB %>" size="60"></td></tr>
				<tr><td>見開きC</td><td><input type="text" name="txtSpreadC" value="<%= m_strSpreadC %>" size="60"></td></tr>
				<tr><td>先頭ページ</td><td><input type="text" name="txtHead" value="<%= m_strHead %>" size="60"></td></tr>
				<tr><td>最終ページ</td><td><input type="text" name="txtTail" value="<%= m_strTail %>" size="60"></td></tr>
			</table>
			<input type="submit" value="登録">
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
