<%@ Page language="c#" Codebehind="DuplicateUpdate.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Duplicate.DuplicateUpdate" %>
<HTML>
	<HEAD>
		<title>副本の複製</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<p>複製しました。</p>
		<script type="text/javascript">
		if (window.opener) window.opener.goBack();
		window.close();
		</script>
	</body>
</HTML>
