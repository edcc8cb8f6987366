<%@ Page language="c#" Codebehind="mPattern.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mPattern.mPattern" %>
<HTML>
	<HEAD>
		<title>紙面パターン一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// mPatternEdit（登録・削除）から呼ばれる
		function goBack()
		{
			location.replace("mPattern.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=<%= Server.UrlEncode(m_strMediaID) %>");
		}
		function openEdit(name)
		{
			window.open("mPatternEdit.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=<%= Server.UrlEncode(m_strMediaID) %>&PatternName=" + encodeURIComponent(name),
				"mPatternEdit", "width=900,height=600,resizable=yes,scrollbars=yes");
		}
		</script>
	</HEAD>
	<body>
		<h3>紙面パターン　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<input type="button" value="新規" onclick="openEdit('')">
		<table border="1" cellspacing="0" id="tblPattern">
			<tr><th>表示順</th><th>パターン名</th><th>曜日</th><th>頁数</th></tr>
<%
	while (m_sqlDR.Read())
	{
		string strName = m_sqlDR["PatternName"].ToString();
%>			<tr>
				<td><%= m_sqlDR["ViewOrder"] %></td>
				<td><a href="javascript:openEdit('<%= strName.Replace("\\", "\\\\").Replace("'", "\\'") %>')"><%= Server.HtmlEncode(strName) %></a></td>
				<td><%= PELMERIO.Common.GetDayOfWeekName(Convert.ToInt32(m_sqlDR["DayOfWeek"])) %></td>
				<td><%= m_sqlDR["PageCount"] %></td>
			</tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="mPatternMedia.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>">媒体一覧へ戻る</a>
	</body>
</HTML>
