<%@ Page language="c#" Codebehind="BasisFindL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.BasisFindL" %>
<HTML>
	<HEAD>
		<title>台紙作成：検索</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3><%= m_strNewsName %> 台紙作成</h3>
		<form name="Form1" method="get" action="BasisFindR.aspx" target="BasisFindR">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="RegionID" value="<%= m_strRegionID %>">
			<input type="hidden" name="DateType" value="<%= m_strDateType %>">
			<table>
				<tr><td>媒体</td><td><select name="MediaID">
<% if (m_dtMedia != null) foreach (System.Data.DataRow row in m_dtMedia.Rows) { %>					<option value="<%= row["MediaID"] %>"<%= row["MediaID"].ToString() == m_strMediaID ? " selected" : "" %>><%: row["MediaName"] %></option>
<% } %>				</select></td></tr>
				<tr><td><%= m_strDateName %></td><td><input type="text" name="DateBegin" value="<%= m_strDateBegin %>" size="10"> ～
					<input type="text" name="DateEnd" value="<%= m_strDateEnd %>" size="10"></td></tr>
			</table>
			<input type="submit" value="検索">
		</form>
	</body>
</HTML>
