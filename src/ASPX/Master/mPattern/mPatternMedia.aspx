<%@ Page language="c#" Codebehind="mPatternMedia.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mPattern.mPatternMedia" %>
<HTML>
	<HEAD>
		<title>紙面パターン（媒体一覧）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function goBack()
		{
			location.replace("mPatternMedia.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>");
		}
		</script>
	</HEAD>
	<body>
		<h3>紙面パターン　<%= m_strNewsName %></h3>
		<table border="1" cellspacing="0" id="tblMedia">
			<tr><th>媒体ID</th><th>媒体名</th><th>発行間隔</th><th>パターン数</th></tr>
<% while (m_sqlDR.Read()) { %>			<tr>
				<td><%= m_sqlDR["MediaID"] %></td>
				<td><a href="mPattern.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=<%= Server.UrlEncode(m_sqlDR["MediaID"].ToString()) %>"><%= Server.HtmlEncode(m_sqlDR["MediaName"].ToString()) %></a></td>
				<td><%= m_sqlDR["PressInterval"] %></td>
				<td><%= m_sqlDR["PatternCount"] %></td>
			</tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="../mMenu.aspx">マスタ管理へ戻る</a>
	</body>
</HTML>
