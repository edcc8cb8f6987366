<%@ Page language="c#" Codebehind="mTrigger.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mNewsName.mTrigger" %>
<HTML>
	<HEAD>
		<title>トリガー</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mTrigger.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<table>
				<tr><td>マージン</td><td><input type="text" name="txtMarginPath" size="60" value="<%= Server.HtmlEncode(m_strMarginPath) %>"></td></tr>
				<tr><td>ガイドライン</td><td><input type="text" name="txtGuidePath" size="60" value="<%= Server.HtmlEncode(m_strGuidePath) %>"></td></tr>
				<tr><td>日付ノンブル表</td><td><input type="text" name="txtDateNMTable" size="60" value="<%= Server.HtmlEncode(m_strDateNMTable) %>"></td></tr>
				<tr><td>ページノンブル表</td><td><input type="text" name="txtPageNMTable" size="60" value="<%= Server.HtmlEncode(m_strPageNMTable) %>"></td></tr>
			</table>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
