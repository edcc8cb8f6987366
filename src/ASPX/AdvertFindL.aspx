<%@ Page language="c#" Codebehind="AdvertFindL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.AdvertFindL" %>
<HTML>
	<HEAD>
		<title>広告入力 検索</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%= m_strNewsName %></h3>
		<form name="Form1" method="get" action="AdvertDateListR.aspx" target="R">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="RID" value="<%= m_strRegionID %>">
			<input type="hidden" name="DTP" value="<%= m_strDateType %>">
			<input type="hidden" name="SID" value="<%= m_strSectionID %>">
			<input type="hidden" name="EID" value="<%= m_strEditionID %>">
			媒体<br>
			<select name="MID">
<% foreach (System.Data.DataRow dr in m_dtMedia.Rows) { string id = dr["MediaID"].ToString().Trim(); %>				<option value="<%= id %>"<%= id == m_strMediaID ? " selected" : "" %>><%: dr["MediaName"] %></option>
<% } %>			</select><br>
			日付<br>
			<input type="text" name="DTB" size="10" value="<%= m_strDateBegin %>"> ～<br>
			<input type="text" name="DTE" size="10" value="<%= m_strDateEnd %>"><br>
			<input type="submit" value="検索">
		</form>
	</body>
</HTML>
