<%@ Page language="c#" Codebehind="ScheduleFindR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.ViewSchedule.ScheduleFindR" %>
<%@ Import Namespace="System.Data" %>
<HTML>
	<HEAD>
		<title>予定一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<table border="1">
			<tr><th>発行日</th><th>媒体</th><th>面</th><th>版</th><th>号</th><th>確定</th><th>頁数</th></tr>
<% foreach (DataRow row in m_dtViewSchedule.Rows) {
	string strDate = ((DateTime)row["NewsDate"]).ToString("yyyy/MM/dd"); %>			<tr>
				<td><a href="ScheduleViewR1.aspx?NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaGroup=<%= Server.UrlEncode(m_strMediaGroup) %>&SectionGroup=<%= Server.UrlEncode(m_strSectionGroup) %>&NewsDate=<%= strDate %>"><%= strDate %></a></td>
				<td><%: row["MediaName"] %></td>
				<td><%= row["SectionID"] %></td>
				<td><%= row["EditionID"] %></td>
				<td><%= row["SeriesID"] %></td>
				<td><%= (string)row["FixedID"] == "true" ? "○" : "" %></td>
				<td><%= row["PageCount"] %></td>
			</tr>
<% } %>		</table>
	</body>
</HTML>
