<%@ Page language="c#" Codebehind="AdvertPageListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.AdvertPageListR" %>
<% string q = "NID=" + Server.UrlEncode(m_strNewsID) + "&MID=" + Server.UrlEncode(m_strMediaID) + "&RID=" + Server.UrlEncode(m_strRegionID)
	+ "&DTP=" + Server.UrlEncode(m_strDateType) + "&DTB=" + Server.UrlEncode(m_strDateBegin) + "&DTE=" + Server.UrlEncode(m_strDateEnd)
	+ "&NDT=" + Server.UrlEncode(m_strNewsDate) + "&SID=" + Server.UrlEncode(m_strSectionID) + "&EID=" + Server.UrlEncode(m_strEditionID); %>
<HTML>
	<HEAD>
		<title>面一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
		var g_wait = null, g_refused = false, g_pid = "";
		// 面のロックを取って広告入力画面を開く（AdvertWait が閉じれば取得済み、断られれば OnBack(false) が呼ばれる）
		function OpenPage(pid) {
			g_refused = false;
			g_pid = pid;
			g_wait = window.open("Advert/AdvertWait.aspx?ACT=OPEN&<%= q %>&PID=" + pid, "AdvertWait", "width=420,height=200");
			setTimeout(WaitClosed, 300);
		}
		function WaitClosed() {
			if (!g_wait.closed) { setTimeout(WaitClosed, 300); return; }
			if (!g_refused) top.location.href = "AdvertEdit.aspx?<%= q %>&PID=" + g_pid + "&ACT=OPEN";
		}
		function OnBack(b) {
			g_refused = true;
		}
		// セクションの広告を広告パターンから作り直す（AdvertEntryEx が一覧を再読込する）
		function RebuildAdverts() {
			window.open("Advert/AdvertEntryEx.aspx?<%= q %>", "AdvertEntryEx", "width=420,height=200");
		}
		</script>
	</HEAD>
	<body>
		<h3><%: m_strMediaName %> <%= m_strRegionName %>　<%= m_dtNewsDate.ToString("yyyy/MM/dd") %>　セクション <%= m_strSectionID %> 版 <%= m_strEditionID %></h3>
		<a href="AdvertDateListR.aspx?<%= q %>">発行日一覧へ</a>
<% if (m_bPageBuilding) { %>		<p>面建て作業中です</p>
<% } %><% if (m_bCanOmitAdvert) { %>		<input type="button" value="広告パターンから自動配置" onclick="RebuildAdverts()">
<% } %>		<table border="1">
			<tr><th>面</th><th>面名</th><th>スタイル</th><th>色</th><th>記事段数</th><th>下段広告段数</th><th>全段数</th><th>面の色版</th><th>広告の色版</th><th>広告入力中</th></tr>
<% System.Data.OracleClient.OracleDataReader dr = LoadData();
   while (dr.Read()) {
	string pid = ((string)dr["PageID"]).Trim(); %>
			<tr>
				<td><a href="javascript:OpenPage('<%= pid %>')"><%= m_nPageOffset + Convert.ToInt32(pid) %></a></td>
				<td><%= dr["GenreName"] %></td>
				<td><%= dr["StyleName"] %></td>
				<td><%= dr["ColorName"] %></td>
				<td><%= dr["KijiStages"] %></td>
				<td><%= dr["AdvStages"] %></td>
				<td><%= dr["TotalStages"] %></td>
				<td><%= (string)dr["PlaneC"] == "true" ? "C" : "-" %><%= (string)dr["PlaneM"] == "true" ? "M" : "-" %><%= (string)dr["PlaneY"] == "true" ? "Y" : "-" %><%= (string)dr["PlaneK"] == "true" ? "K" : "-" %></td>
				<td><%= Convert.ToInt32(dr["AdvPlaneC"]) > 0 ? "C" : "-" %><%= Convert.ToInt32(dr["AdvPlaneM"]) > 0 ? "M" : "-" %><%= Convert.ToInt32(dr["AdvPlaneY"]) > 0 ? "Y" : "-" %><%= Convert.ToInt32(dr["AdvPlaneK"]) > 0 ? "K" : "-" %></td>
				<td><%= dr["LockUser"] %></td>
			</tr>
<% } dr.Close(); %>		</table>
	</body>
</HTML>
