<%@ Page language="c#" Codebehind="OutputStatusL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.OutputStatus.OutputStatusL" %>
<%@ Import Namespace="System.Data" %>
<HTML>
	<HEAD>
		<title>出力状況 検索</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="get" action="OutputStatusFindR.aspx" target="R">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<p>媒体</p>
			<select name="MediaID">
<% foreach (DataRow row in m_dtMedia.Rows) {
	string strID = row["MediaID"].ToString().Trim(); %>				<option value="<%= strID %>"<%= strID == m_strMediaID ? " selected" : "" %>><%: row["MediaName"] %></option>
<% } %>			</select>
			<p>発行日</p>
			<input type="text" name="DateBegin" size="10" value="<%= m_strDateBegin %>"> ～
			<input type="text" name="DateEnd" size="10" value="<%= m_strDateEnd %>"><br>
			<input type="submit" value="検索">
		</form>
		<form name="MenuForm" method="post" action="../MainMenu.aspx" target="_top">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メニューへ</a>
		</form>
	</body>
</HTML>
