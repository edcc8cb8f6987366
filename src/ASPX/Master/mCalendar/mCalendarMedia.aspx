<%@ Page language="c#" Codebehind="mCalendarMedia.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mCalendar.mCalendarMedia" %>
<HTML>
	<HEAD>
		<title>発行カレンダー（媒体一覧）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// mCalendar（登録・作成）から呼ばれる
		function goBack()
		{
			location.replace("mCalendarMedia.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>");
		}
		function openCalendar(mid)
		{
			window.open("mCalendar.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=" + mid, "mCalendar", "width=640,height=480,resizable=yes,scrollbars=yes");
		}
		</script>
	</HEAD>
	<body>
		<h3>発行カレンダー　<%= m_strNewsName %></h3>
		<table border="1" cellspacing="0" id="tblMedia">
			<tr><th>媒体ID</th><th>媒体名</th><th>発行間隔</th><th></th></tr>
<% while (m_sqlDR.Read()) { string strMID = m_sqlDR["MediaID"].ToString(); %>			<tr>
				<td><%= strMID %></td>
				<td><a href="mCalendarList.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=<%= Server.UrlEncode(strMID) %>"><%= Server.HtmlEncode(m_sqlDR["MediaName"].ToString()) %></a></td>
				<td><%= m_sqlDR["PressInterval"] %></td>
				<td><input type="button" value="発行パターン" onclick="openCalendar('<%= Server.UrlEncode(strMID) %>')"></td>
			</tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="../mMenu.aspx">マスタ管理へ戻る</a>
	</body>
</HTML>
