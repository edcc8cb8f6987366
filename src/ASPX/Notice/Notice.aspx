<%@ Page language="c#" Codebehind="Notice.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Notice.Notice" %>
<HTML>
	<HEAD>
		<title>連絡事項入力</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
<% if (m_bBack) { %>		<form name="MenuForm" method="post" action="../MainMenu.aspx">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
		</form>
		<script type="text/javascript">document.MenuForm.submit();</script>
<% } else { %>		<h3>連絡事項入力</h3>
		<form name="Form1" method="post" action="Notice.aspx">
			<input type="hidden" name="ACT" value="OPEN">
			<input type="hidden" name="LockDate" value="<%= m_strLockDate %>">
			日付（yyyy/mm/dd）<input type="text" name="NewsDate" size="10" value="<%= m_strNewsDate %>">
			<input type="submit" value="表示">
<% if (m_strMessage != null) { %>			<p><%= m_strMessage %></p>
<% } else { %>			<p><textarea name="NoticeValue" rows="10" cols="60"><%= Server.HtmlEncode(m_strNotice) %></textarea></p>
			<input type="submit" value="登録" onclick="document.Form1.ACT.value='SAVE'">
<% } %>			<input type="submit" value="戻る" onclick="document.Form1.ACT.value='BACK'">
		</form>
<% } %>	</body>
</HTML>
