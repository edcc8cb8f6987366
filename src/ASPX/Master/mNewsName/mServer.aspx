<%@ Page language="c#" Codebehind="mServer.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mNewsName.mServer" %>
<HTML>
	<HEAD>
		<title>サーバー</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mServer.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<table>
				<tr><td>テキスト</td><td><input type="text" name="txtEdiText" size="60" value="<%= Server.HtmlEncode(m_strEdiText) %>"></td></tr>
				<tr><td>バッチ</td><td><input type="text" name="txtEdiBatch" size="60" value="<%= Server.HtmlEncode(m_strEdiBatch) %>"></td></tr>
				<tr><td>PS</td><td><input type="text" name="txtEdiPSDir" size="60" value="<%= Server.HtmlEncode(m_strEdiPSDir) %>"></td></tr>
				<tr><td>画像</td><td><input type="text" name="txtEdiGazou" size="60" value="<%= Server.HtmlEncode(m_strEdiGazou) %>"></td></tr>
				<tr><td>SDIGIルート</td><td><input type="text" name="txtEdiRoot" size="60" value="<%= Server.HtmlEncode(m_strEdiRoot) %>"></td></tr>
				<tr><td>システムルート</td><td><input type="text" name="txtRoot" size="60" value="<%= Server.HtmlEncode(m_strRoot) %>"></td></tr>
				<tr><td>内容抽出</td><td><input type="text" name="txtContents" size="60" value="<%= Server.HtmlEncode(m_strContents) %>"></td></tr>
			</table>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
