<%@ Page language="c#" Codebehind="mColorEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mColor.mColorEdit" %>
<HTML>
	<HEAD>
		<title>色編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>色編集　<%= m_strNewsName %></h3>
		<form name="Form1" method="post" action="mColorEdit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="CID" value="<%= m_strColorID %>">
			<table>
				<tr><td>色ID</td><td><%= m_strColorID %></td></tr>
				<tr><td>色名</td><td><input type="text" name="txtColorName" value="<%= m_strColorName %>"></td></tr>
				<tr><td>版</td><td>
					<input type="checkbox" name="chkPlaneC" value="1"<%= m_bPlaneC ? " checked" : "" %>>C
					<input type="checkbox" name="chkPlaneM" value="1"<%= m_bPlaneM ? " checked" : "" %>>M
					<input type="checkbox" name="chkPlaneY" value="1"<%= m_bPlaneY ? " checked" : "" %>>Y
					<input type="checkbox" name="chkPlaneK" value="1"<%= m_bPlaneK ? " checked" : "" %>>K</td></tr>
			</table>
			<button type="submit" name="ACT" value="ENT">登録</button>
			<button type="submit" name="ACT" value="DEL">削除</button>
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
