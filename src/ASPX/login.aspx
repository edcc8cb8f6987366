<%@ Page language="c#" AutoEventWireup="false" %>
<HTML>
	<HEAD>
		<title>PELMERIO ログイン</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>PELMERIO</h3>
		<form name="Form1" method="post" action="MainMenu.aspx">
			<%= Session["ErrorMessage"] %>
			<table>
				<tr><td>ユーザーID</td><td><input type="text" name="UserID"></td></tr>
				<tr><td>パスワード</td><td><input type="password" name="Password"></td></tr>
			</table>
			<input type="submit" value="ログイン">
		</form>
	</body>
</HTML>
