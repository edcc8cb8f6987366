<%@ Page language="c#" Codebehind="mNewsName.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mNewsName.mNewsName" %>
<HTML>
	<HEAD>
		<title>新聞名</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mNewsName.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<table>
				<tr><td>新聞名</td><td><input type="text" name="NewsName" size="40" value="<%= Server.HtmlEncode(m_strNewsName) %>"></td></tr>
				<tr><td>出力装置</td><td><select name="DeviceID">
<% for (int i = 0; i < 2; i++) { %>					<option value="<%= m_strDeviceInfo[i, 0] %>"<%= m_strDeviceInfo[i, 0] == m_strDeviceID ? " selected" : "" %>><%= m_strDeviceInfo[i, 0] %> <%= m_strDeviceInfo[i, 1] %></option>
<% } %>				</select></td></tr>
				<tr><td>日付区分</td><td><input type="text" name="DateType" size="4" value="<%= m_strDateType %>"></td></tr>
			</table>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
