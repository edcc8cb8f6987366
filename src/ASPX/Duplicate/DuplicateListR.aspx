<%@ Page language="c#" Codebehind="DuplicateListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.DuplicateListR" %>
<% string strList = "DuplicateListR.aspx?NewsID=" + m_strNewsID + "&MediaID=" + m_strMediaID + "&DateBegin=" + m_strDateBegin + "&DateEnd=" + m_strDateEnd; %>
<HTML>
	<HEAD>
		<title>副本一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
		// DuplicateUpdate (複製の実行) から呼ばれる
		function goBack() { location.href = "<%= strList %>"; }
		function openDialog(url) { window.open(url, "DuplicateDialog", "width=600,height=500,resizable=yes,scrollbars=yes"); }
		</script>
	</HEAD>
	<body>
		<h3><%: m_strMediaName %>　<%= m_strDateBegin %> ～ <%= m_strDateEnd %>　地域数 <%= m_intRegionCNT %></h3>
<% LoadData(); %>
		<table border="1">
			<tr><th>発行日</th><th>地域</th><th>セクション</th><th>版</th><th>号</th><th>台紙作成済/面数</th><th></th><th></th></tr>
<% foreach (System.Data.DataRow dr in m_dtDuplicate.Rows) {
	string strDate = ((DateTime)dr["NewsDate"]).ToString("yyyy/MM/dd");
	string strKey = "NewsID=" + m_strNewsID + "&MediaID=" + m_strMediaID + "&RegionID=" + dr["RegionID"] +
		"&NewsDate=" + strDate + "&SectionID=" + dr["SectionID"] + "&EditionID=" + dr["EditionID"]; %>
			<tr>
				<td><%= strDate %></td>
				<td><%= dr["RegionName"] %></td>
				<td><%= dr["SectionID"] %></td>
				<td><%= dr["EditionID"] %></td>
				<td><%= dr["SeriesID"] %></td>
				<td><%= dr["PageCount"] %>/<%= dr["PageMax"] %></td>
				<td><a href="#" onclick="openDialog('DuplicateDialog.aspx?<%= strKey %>&SeriesID=<%= dr["SeriesID"] %>'); return false;">複製</a></td>
				<td><a href="DuplicateListR.aspx?Action=delete&<%= strKey %>&DateBegin=<%= m_strDateBegin %>&DateEnd=<%= m_strDateEnd %>" onclick="return confirm('削除しますか？');">削除</a></td>
			</tr>
<% } %>		</table>
	</body>
</HTML>
