<%@ Page language="c#" Codebehind="mGenre.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mGenre.mGenre" %>
<HTML>
	<HEAD>
		<title>面名</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function openEdit(url)
		{
			window.open(url, "mGenreEdit", "width=640,height=560,resizable=yes,scrollbars=yes");
		}
		// 編集画面が保存後に呼ぶ
		function goBack()
		{
			location.reload();
		}
		</script>
	</HEAD>
	<body>
		<h3>面名　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<table border="1">
			<tr><th>ID</th><th>面名</th><th>正式名</th><th></th></tr>
<% while (m_sqlDR.Read()) { %>			<tr><td><%= m_sqlDR["GenreID"] %></td><td><%= m_sqlDR["GenreName"] %></td><td><%= m_sqlDR["GenreFullName"] %></td>
				<td><a href="javascript:openEdit('mGenreEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&GID=<%= m_sqlDR["GenreID"] %>')">編集</a></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="javascript:openEdit('mGenreEdit.aspx?NID=<%= m_strNewsID %>&MID=<%= m_strMediaID %>&GID=<%= m_nNewGenreID.ToString("000") %>')">新規</a>
		<a href="mGenreMedia.aspx?NID=<%= m_strNewsID %>">媒体選択</a>
	</body>
</HTML>
