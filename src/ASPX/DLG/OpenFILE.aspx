<%@ Page language="c#" Codebehind="OpenFILE.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.DLG.OpenFile" %>
<HTML>
	<HEAD>
		<title><%= Server.HtmlEncode(m_strFileName) %></title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="OpenFILE.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="Path" value="<%= Server.HtmlEncode(m_strFilePath) %>">
			<b><%= Server.HtmlEncode(m_strFileName) %></b><br>
			<textarea name="txtTRG" rows="20" cols="80"><%= Server.HtmlEncode(String.Join("\r\n", (string[])m_arNewsData.ToArray(typeof(string)))) %></textarea><br>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
