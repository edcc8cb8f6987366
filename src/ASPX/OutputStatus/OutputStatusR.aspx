<%@ Page language="c#" Codebehind="OutputStatusR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.OutputStatus.OutputStatusR" %>
<HTML>
	<HEAD>
		<title>出力状況</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%: m_strMediaName %>　<%= m_dtNowDate.ToString("yyyy/MM/dd") %>　面 <%= m_strSectionID %> 版 <%= m_strEditionID %>　号 <%= m_strSeriesID %></h3>
		<table border="1">
			<tr><th>頁</th><th>スタイル</th><th>広告段</th><th>色版</th>
<% for (int p = 0; p < m_nProcessCount; p++) { %>				<th>工程</th><th>参照</th><th>面名</th><th>出力</th>
<% } %>			</tr>
<% foreach (string strPage in m_arNewsData) {
	string[] f = strPage.Split(','); %>			<tr>
				<td><%= f[0] %></td><td><%= f[1] %></td><td><%= f[2] %></td>
				<td><%= f[3] == "true" ? "C" : "" %><%= f[4] == "true" ? "M" : "" %><%= f[5] == "true" ? "Y" : "" %><%= f[6] == "true" ? "K" : "" %></td>
<%	for (int n = 7; n + 3 < f.Length; n += 4) { %>				<td><%= f[n] %></td><td><%= f[n + 1] %></td><td><%= f[n + 2] %></td><td><%= f[n + 3] %></td>
<%	} %>			</tr>
<% } %>		</table>
		<a href="javascript:history.back()">戻る</a>
	</body>
</HTML>
