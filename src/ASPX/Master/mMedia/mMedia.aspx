<%@ Page language="c#" Codebehind="mMedia.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mMedia" %>
<HTML>
	<HEAD>
		<title>媒体</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function openEdit(url)
		{
			window.open(url, "mMediaEdit", "width=640,height=640,resizable=yes,scrollbars=yes");
		}
		// 編集画面が保存後に呼ぶ
		function goBack()
		{
			location.reload();
		}
		</script>
	</HEAD>
	<body>
		<h3>媒体　<%= m_strNewsName %></h3>
		<table border="1">
			<tr><th>ID</th><th>媒体名</th><th>工程数</th><th>段数</th><th>プレスID</th><th>発行間隔</th><th></th></tr>
<% while (m_sqlDR.Read()) {
	string strQuery = "NID=" + m_strNewsID + "&MID=" + m_sqlDR["MediaID"]; %>			<tr>
				<td><%= m_sqlDR["MediaID"] %></td><td><%: m_sqlDR["MediaName"] %></td><td><%= m_sqlDR["ProcessCount"] %></td><td><%= m_sqlDR["StageCount"] %></td><td><%= m_sqlDR["External2ID"] %></td><td><%= m_sqlDR["PressInterval"] %></td>
				<td><a href="javascript:openEdit('mMedia_edit.aspx?<%= strQuery %>')">編集</a>
					<a href="javascript:openEdit('mMediaBasis.aspx?<%= strQuery %>')">台紙</a>
					<a href="javascript:openEdit('mTrigger.aspx?<%= strQuery %>')">ノンブル</a>
					<a href="../mStyle/mStyle.aspx?<%= strQuery %>">版型</a>
					<a href="mAdvert/mAdvert.aspx?<%= strQuery %>">広告位置</a></td>
			</tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="javascript:openEdit('mMedia_edit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_nNewMediaID.ToString("00") %>')">新規</a>
		<a href="../mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
