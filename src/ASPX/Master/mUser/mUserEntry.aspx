<%@ Page language="c#" Codebehind="mUserEntry.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mUser.mUserEntry" %>
<HTML>
	<HEAD>
		<title>ユーザー登録</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<script language="javascript">window.close();</script>
	</body>
</HTML>
