<%@ Page language="c#" Codebehind="mStyle.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mStyle.mStyle" %>
<HTML>
	<HEAD>
		<title>版型</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function openEdit(url)
		{
			window.open(url, "mStyleEdit", "width=480,height=360,resizable=yes,scrollbars=yes");
		}
		// 編集画面が保存後に呼ぶ
		function goBack()
		{
			location.reload();
		}
		</script>
	</HEAD>
	<body>
		<h3>版型　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<table border="1">
			<tr><th>ID</th><th>版型名</th><th>略称</th><th>既定</th><th></th></tr>
<% foreach (System.Data.DataRow dr in m_dtStyle.Rows) { %>			<tr><td><%= dr["StyleID"] %></td><td><%= dr["StyleName"] %></td><td><%= dr["ShortName"] %></td><td><%= dr["IsDefault"] %></td>
				<td><a href="javascript:openEdit('../mMedia/mStyle/mStyleEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&SID=<%= dr["StyleID"] %>')">編集</a></td></tr>
<% } %>		</table>
		<a href="javascript:openEdit('../mMedia/mStyle/mStyleEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&SID=<%= m_nNewStyleID.ToString("00") %>')">新規</a>
		<a href="../mMedia/mMedia.aspx?NID=<%= m_strNewsID %>">媒体</a>
		<a href="../mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
