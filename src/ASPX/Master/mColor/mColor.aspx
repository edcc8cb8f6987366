<%@ Page language="c#" Codebehind="mColor.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mColor.mColor" %>
<HTML>
	<HEAD>
		<title>色</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function openEdit(url)
		{
			window.open(url, "mColorEdit", "width=480,height=360,resizable=yes,scrollbars=yes");
		}
		// 編集画面が保存後に呼ぶ
		function goBack()
		{
			location.reload();
		}
		</script>
	</HEAD>
	<body>
		<h3>色　<%= m_strNewsName %></h3>
		<table border="1">
			<tr><th>ID</th><th>色名</th><th>C</th><th>M</th><th>Y</th><th>K</th><th></th></tr>
<% while (m_sqlDR.Read()) { %>			<tr><td><%= m_sqlDR["ColorID"] %></td><td><%= m_sqlDR["ColorName"] %></td>
				<td><%= (string) m_sqlDR["PlaneC"] == "true" ? "○" : "" %></td><td><%= (string) m_sqlDR["PlaneM"] == "true" ? "○" : "" %></td><td><%= (string) m_sqlDR["PlaneY"] == "true" ? "○" : "" %></td><td><%= (string) m_sqlDR["PlaneK"] == "true" ? "○" : "" %></td>
				<td><a href="javascript:openEdit('mColorEdit.aspx?NID=<%= m_strNewsID %>&CID=<%= m_sqlDR["ColorID"] %>')">編集</a></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="javascript:openEdit('mColorEdit.aspx?NID=<%= m_strNewsID %>&CID=<%= m_nNewColorID.ToString("00") %>')">新規</a>
		<a href="../mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
