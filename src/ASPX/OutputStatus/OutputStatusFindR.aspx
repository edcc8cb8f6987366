<%@ Page language="c#" Codebehind="OutputStatusFindR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.OutputStatusFindR" %>
<%@ Import Namespace="System.Data" %>
<HTML>
	<HEAD>
		<title>出力状況一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%: m_strMediaName %>　<%= m_strDateBegin %> ～ <%= m_strDateEnd %></h3>
		<table border="1">
			<tr><th>発行日</th><th>面</th><th>版</th><th>号</th><th>確定</th><th>頁数</th></tr>
<% foreach (DataRow row in m_dtOutPutStatus.Rows) {
	string strDate = ((DateTime)row["NewsDate"]).ToString("yyyy/MM/dd"); %>			<tr>
				<td><a href="OutputStatusR.aspx?NI=<%= Server.UrlEncode(m_strNewsID) %>&MI=<%= Server.UrlEncode(m_strMediaID) %>&NewsDate=<%= strDate %>&SI=<%= Server.UrlEncode(row["SectionID"].ToString().Trim()) %>&EI=<%= Server.UrlEncode(row["EditionID"].ToString().Trim()) %>"><%= strDate %></a></td>
				<td><%= row["SectionID"] %></td>
				<td><%= row["EditionID"] %></td>
				<td><%= row["SeriesID"] %></td>
				<td><%= row["FixedID"].ToString() == "1" ? "○" : "" %></td>
				<td><%= row["PageCount"] %></td>
			</tr>
<% } %>		</table>
	</body>
</HTML>
