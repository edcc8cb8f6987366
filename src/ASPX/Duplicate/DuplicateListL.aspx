<%@ Page language="c#" Codebehind="DuplicateListL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Duplicate.DuplicateListL" %>
<HTML>
	<HEAD>
		<title>副本</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>副本</h3>
<% if (m_strNewsName == null) { %>		<p><%= Session["ErrorMessage"] %></p>
<% } %>		<p><%= m_strNewsName %></p>
		<form name="Form1" method="get" action="DuplicateListR.aspx" target="R">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="RegionID" value="<%= m_strRegionID %>">
			<table>
				<tr><td>媒体</td><td><select name="MediaID"><%= m_lstMedia %></select></td></tr>
				<tr><td>発行日</td><td><input type="text" name="DateBegin" size="10"> ～ <input type="text" name="DateEnd" size="10"></td></tr>
			</table>
			<input type="submit" value="表示">
		</form>
		<script type="text/javascript">document.Form1.MediaID.value = "<%= m_strMediaID %>";</script>
		<form name="MenuForm" method="post" action="../MainMenu.aspx" target="_top">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メインメニュー</a>
		</form>
	</body>
</HTML>
