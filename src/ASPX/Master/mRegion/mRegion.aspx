<%@ Page language="c#" Codebehind="mRegion.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mRegion.mRegion" %>
<HTML>
	<HEAD>
		<title>地域</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function openEdit(url)
		{
			window.open(url, "mRegionEdit", "width=480,height=400,resizable=yes,scrollbars=yes");
		}
		// 編集画面が保存後に呼ぶ
		function goBack()
		{
			location.reload();
		}
		</script>
	</HEAD>
	<body>
		<h3>地域　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<table border="1">
			<tr><th>ID</th><th>地域名</th><th>記号</th><th>サブタイトル</th><th>協力</th><th>号補正</th><th>日付補正</th><th></th></tr>
<% while (m_sqlDR.Read()) { %>			<tr><td><%= m_sqlDR["RegionID"] %></td><td><%= m_sqlDR["RegionName"] %></td><td><%= m_sqlDR["RegionMark"] %></td><td><%= m_sqlDR["SubTitle"] %></td><td><%= m_sqlDR["CooPerater"] %></td><td><%= m_sqlDR["SeriesAdjust"] %></td><td><%= m_sqlDR["DateAdjust"] %></td>
				<td><a href="javascript:openEdit('mRegionEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&RID=<%= m_sqlDR["RegionID"] %>')">編集</a></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="javascript:openEdit('mRegionEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&RID=<%= m_nNewRegionID.ToString("00") %>')">新規</a>
		<a href="mRegionMedia.aspx?NID=<%= m_strNewsID %>">媒体選択</a>
	</body>
</HTML>
