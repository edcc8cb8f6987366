<%@ Page language="c#" Codebehind="ScheduleListL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ScheduleListL" %>
<HTML>
	<HEAD>
		<title>面構成（条件）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="MenuForm" method="post" action="../MainMenu.aspx" target="_top">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メインメニュー</a>
		</form>
		<p><%= m_strNewsName %><% if (m_dtMedia == null) { %> <%= Session["ErrorMessage"] %><% } %></p>
		<form name="Form1" method="get" action="ScheduleListR.aspx" target="ScheduleListR">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="DateType" value="<%= m_strDateType %>">
			<p>媒体<br>
			<select name="MediaID">
<% if (m_dtMedia != null) foreach (System.Data.DataRow dr in m_dtMedia.Rows) { string strID = dr["MediaID"].ToString().Trim(); %>				<option value="<%= strID %>"<%= strID == m_strMediaID ? " selected" : "" %>><%: dr["MediaName"] %></option>
<% } %>			</select></p>
			<p><%= m_strDateKubun %><br>
			<input type="text" name="DateBegin" size="10" value="<%= m_strDateBegin %>"> ～<br>
			<input type="text" name="DateEnd" size="10" value="<%= m_strDateEnd %>"></p>
			<input type="submit" value="表示">
		</form>
	</body>
</HTML>
