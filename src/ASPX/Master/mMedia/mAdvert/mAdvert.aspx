<%@ Page language="c#" Codebehind="mAdvert.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mAdvert.mAdvert" %>
<HTML>
	<HEAD>
		<title>広告位置</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function openEdit(url)
		{
			window.open(url, "mAdvertEdit", "width=480,height=420,resizable=yes,scrollbars=yes");
		}
		// 編集画面が保存後に呼ぶ
		function goBack()
		{
			location.reload();
		}
		</script>
	</HEAD>
	<body>
		<h3>広告位置　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<table border="1">
			<tr><th>種別</th><th>ID</th><th>位置名</th><th>外部ID</th><th>段数</th><th>左</th><th>上</th><th>枠高さ</th><th>ページ</th><th></th></tr>
<% while (m_sqlDR.Read()) {
	string strType = Convert.ToString(m_sqlDR["AdvertType"]); %>			<tr><td><%= strType == PELMERIO.Constants.IDS_ADVERTTYPE_BOTTOM ? "広告面" : "記事中" %></td><td><%= m_sqlDR["LocateID"] %></td><td><%= m_sqlDR["LocateName"] %></td><td><%= m_sqlDR["ExternalID"] %></td><td><%= m_sqlDR["Stages"] %></td>
				<td><%= (Convert.ToDouble(m_sqlDR["LocateLeft"]) / 100).ToString("0.00") %></td><td><%= (Convert.ToDouble(m_sqlDR["LocateTop"]) / 100).ToString("0.00") %></td><td><%= (Convert.ToDouble(m_sqlDR["FrameHeight"]) / 100).ToString("0.00") %></td><td><%= m_sqlDR["PageStyle"] %></td>
				<td><a href="javascript:openEdit('mAdvertEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&AID=<%= strType %>&LID=<%= m_sqlDR["LocateID"] %>')">編集</a></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="javascript:openEdit('mAdvertEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&AID=<%= PELMERIO.Constants.IDS_ADVERTTYPE_BOTTOM %>&LID=<%= m_nNewBottomID.ToString("00") %>')">広告面の新規</a>
		<a href="javascript:openEdit('mAdvertEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&AID=<%= PELMERIO.Constants.IDS_ADVERTTYPE_INNER %>&LID=<%= m_nNewInnerID.ToString("00") %>')">記事中の新規</a>
		<a href="../mMedia.aspx?NID=<%= m_strNewsID %>">媒体</a>
	</body>
</HTML>
