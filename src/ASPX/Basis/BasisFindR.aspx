<%@ Page language="c#" Codebehind="BasisFindR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.BasisFindR" %>
<%@ Import Namespace="System.Data.OracleClient" %>
<HTML>
	<HEAD>
		<title>台紙作成：発行一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<p><%: m_strMediaName %>　<%= m_strDateName %> <%= m_strDateBegin %> ～ <%= m_strDateEnd %></p>
		<table border="1">
			<tr><th><%= m_strDateName %></th><th>版</th><th>地域面</th><th>版連番</th><th>ページ数</th><% if (m_strPressInterval == PELMERIO.Constants.IDS_PRESSINTERVAL_SPECIAL) { %><th>特集名</th><% } %><th>確定</th></tr>
<% OracleDataReader dr = LoadData();
   while (dr.Read()) {
	string strNewsDate = ((DateTime)dr["NewsDate"]).ToString("yyyy/MM/dd"); %>
			<tr>
				<td><a target="_top" href="BasisList.aspx?NewsID=<%= m_strNewsID %>&MediaID=<%= m_strMediaID %>&RegionID=<%= m_strRegionID %>&DateType=<%= m_strDateType %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>&NewsDate=<%= strNewsDate %>&SectionID=<%= dr["SectionID"] %>&EditionID=<%= dr["EditionID"] %>"><%= strNewsDate %></a></td>
				<td><%= dr["SectionID"] %></td><td><%= dr["EditionID"] %></td><td><%= dr["SeriesID"] %></td><td><%= dr["PageCount"] %></td>
<% if (m_strPressInterval == PELMERIO.Constants.IDS_PRESSINTERVAL_SPECIAL) { %>				<td><%= dr["PressName"] %></td>
<% } %>				<td><%= (string)dr["FixedID"] == "true" ? "確定" : "" %></td>
			</tr>
<% }
   dr.Close(); %>
		</table>
	</body>
</HTML>
