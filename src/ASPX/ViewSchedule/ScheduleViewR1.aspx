<%@ Page language="c#" Codebehind="ScheduleViewR1.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.ViewSchedule.ScheduleViewR1" %>
<%@ Import Namespace="System.Data" %>
<HTML>
	<HEAD>
		<title>予定表示</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%= m_dtEditDate.ToString("yyyy/MM/dd") %> の予定</h3>
		<p>連絡事項：<%= m_strNotice %></p>
<% foreach (DataRow media in LoadMediaInfo().Rows) {
	string strMediaID = media["MediaID"].ToString().Trim();
	int nProcessCount = Convert.ToInt32(media["ProcessCount"]); %>
		<h4><%: media["MediaName"] %></h4>
<%	foreach (DataRow section in LoadSectionInfo(strMediaID).Rows) {
		LoadViewData(strMediaID, section["SectionID"].ToString().Trim(), section["EditionID"].ToString().Trim(), nProcessCount); %>
		<p>面 <%= section["SectionID"] %> 版 <%= section["EditionID"] %><%= (string)section["FixedID"] == "true" ? " 確定" : "" %></p>
		<table border="1">
			<tr><th>頁</th><th>スタイル</th><th>広告段</th><th>色版</th>
<%		for (int p = 0; p < nProcessCount; p++) { %>				<th>工程</th><th>参照</th><th>面名</th><th>台紙</th><th>出力</th>
<%		} %>			</tr>
<%		foreach (string strPage in m_arNewsData) {
			string[] f = strPage.Split(','); %>			<tr>
				<td><%= f[0] %></td><td><%= f[1] %></td><td><%= f[2] %></td>
				<td><%= f[3] == "true" ? "C" : "" %><%= f[4] == "true" ? "M" : "" %><%= f[5] == "true" ? "Y" : "" %><%= f[6] == "true" ? "K" : "" %></td>
<%			for (int n = 7; n + 4 < f.Length; n += 5) { %>				<td><%= f[n] %></td><td><%= f[n + 1] %></td><td><%= f[n + 2] %></td><td><%= f[n + 3] %></td><td><%= f[n + 4] %></td>
<%			} %>			</tr>
<%		} %>		</table>
<%	}
} %>	</body>
</HTML>
