<%@ Page language="c#" Codebehind="mStyleEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mStyle.mStyleEdit" %>
<HTML>
	<HEAD>
		<title>版型編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>版型編集　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<form name="Form1" method="post" action="mStyleEdit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<table>
				<tr><td>版型ID</td><td><input type="text" name="txtStyleID" value="<%= m_strStyleID %>" size="4" readonly></td></tr>
				<tr><td>版型名</td><td><input type="text" name="txtStyleName" value="<%= m_strStyleName %>"></td></tr>
				<tr><td>略称</td><td><input type="text" name="txtShortName" value="<%= m_strShortName %>"></td></tr>
				<tr><td>既定</td><td><input type="checkbox" name="chkIsDefault" value="1" <%= m_strIsDefault %>></td></tr>
				<tr><td>外部ID</td><td><input type="text" name="txtExternalID" value="<%= m_strExternalID %>"></td></tr>
			</table>
			<button type="submit" name="ACT" value="insert">登録</button>
			<button type="submit" name="ACT" value="update">更新</button>
			<button type="submit" name="ACT" value="delete">削除</button>
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
