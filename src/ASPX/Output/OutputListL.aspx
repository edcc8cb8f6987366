<%@ Page language="c#" Codebehind="OutputListL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.OutputListL" %>
<HTML>
	<HEAD>
		<title>出力</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h4>出力</h4>
		<table>
			<tr><td>媒体</td><td><%: m_strMediaName %></td></tr>
			<tr><td>発行日</td><td><%= m_dtNewsDate.ToString("yyyy/MM/dd") %></td></tr>
			<tr><td>編集日</td><td><%= m_dtEditDate.ToString("yyyy/MM/dd") %></td></tr>
			<tr><td>面</td><td><%= m_strSectionID %></td></tr>
			<tr><td>版</td><td><%= m_strEditionID %></td></tr>
			<tr><td>シリーズ</td><td><%= m_strSeriesID %></td></tr>
			<tr><td>確定</td><td><%= m_bFixedID ? "確定" : "未確定" %></td></tr>
			<tr><td>EDIバッチ</td><td><%= m_strEdiBatch %></td></tr>
		</table>
		<form name="Form1" method="get" action="OutputList.aspx" target="_top">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="DateType" value="<%= m_strDateType %>">
			<input type="hidden" name="DateBegin" value="<%= m_strDateBegin %>">
			<input type="hidden" name="DateEnd" value="<%= m_strDateEnd %>">
			<table>
				<tr><td>媒体ID</td><td><input type="text" name="MediaID" size="4" value="<%= m_strMediaID %>"></td></tr>
				<tr><td>編集日</td><td><input type="text" name="NewsDate" size="10" value="<%= m_strNewsDate %>"></td></tr>
				<tr><td>面ID</td><td><input type="text" name="SectionID" size="4" value="<%= m_strSectionID %>"></td></tr>
				<tr><td>版ID</td><td><input type="text" name="EditionID" size="4" value="<%= m_strEditionID %>"></td></tr>
			</table>
			<input type="submit" value="表示">
		</form>
		<form name="MenuForm" method="post" action="../MainMenu.aspx" target="_top">
			<input type="hidden" name="UserID" value="<%= Session["UserID"] %>">
			<input type="hidden" name="Password" value="<%= Session["Password"] %>">
			<a href="javascript:document.MenuForm.submit()">メインメニュー</a>
		</form>
	</body>
</HTML>
