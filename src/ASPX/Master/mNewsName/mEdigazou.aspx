<%@ Page language="c#" Codebehind="mEdigazou.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mNewsName.mEdigazou" %>
<HTML>
	<HEAD>
		<title>広告画像パス</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mEdigazou.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<table>
				<tr><td>下段広告</td><td><input type="text" name="txtBottomPath" size="60" value="<%= Server.HtmlEncode(m_strBottomPath) %>"></td></tr>
				<tr><td>記事中広告</td><td><input type="text" name="txtInnerPath" size="60" value="<%= Server.HtmlEncode(m_strInnerPath) %>"></td></tr>
			</table>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
