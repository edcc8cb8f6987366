<%@ Page language="c#" Codebehind="AdvertDateListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.AdvertDateListR" %>
<HTML>
	<HEAD>
		<title>発行日一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%: m_strMediaName %> <%= m_strRegionName %>　<%= m_strDateBegin %> ～ <%= m_strDateEnd %></h3>
		<table border="1">
			<tr><th>発行日</th><th>セクション</th><th>版</th><th>号数</th><th>面数</th><th>確定</th><th>面建て中</th><th>広告入力中</th></tr>
<% System.Data.OracleClient.OracleDataReader dr = LoadData();
   while (dr.Read()) {
	string ndt = ((DateTime)dr["NewsDate"]).ToString("yyyy/MM/dd");
	string url = "AdvertPageListR.aspx?NID=" + Server.UrlEncode(m_strNewsID) + "&MID=" + Server.UrlEncode(m_strMediaID) + "&RID=" + Server.UrlEncode(m_strRegionID)
		+ "&DTP=" + Server.UrlEncode(m_strDateType) + "&DTB=" + Server.UrlEncode(m_strDateBegin) + "&DTE=" + Server.UrlEncode(m_strDateEnd)
		+ "&NDT=" + Server.UrlEncode(ndt) + "&SID=" + Server.UrlEncode(((string)dr["SectionID"]).Trim()) + "&EID=" + Server.UrlEncode(((string)dr["EditionID"]).Trim()); %>
			<tr>
				<td><a href="<%= url %>"><%= ndt %></a></td>
				<td><%= dr["SectionID"] %></td>
				<td><%= dr["EditionID"] %></td>
				<td><%= dr["SeriesID"] %></td>
				<td><%= dr["PageCount"] %></td>
				<td><%= (string)dr["FixedID"] == "true" ? "確定" : "" %></td>
				<td><%= dr["LockUser"] %></td>
				<td><%= dr["AdvLockUser"] %></td>
			</tr>
<% } dr.Close(); %>		</table>
	</body>
</HTML>
