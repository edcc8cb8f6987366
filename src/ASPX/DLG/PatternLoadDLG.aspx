<%@ Page language="c#" Codebehind="PatternLoadDLG.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.DLG.PatternLoadDLG" %>
<HTML>
	<HEAD>
		<title>パターン呼出</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// 選んだパターン名を呼出し元の PatternLoad(name) に渡す
		function selectPattern(name)
		{
			window.opener.PatternLoad(name);
			window.close();
		}
		</script>
	</HEAD>
	<body>
		<p>パターンを選んでください</p>
		<ul>
<%
	System.Data.OracleClient.OracleDataReader dr = LoadData();
	while (dr.Read())
	{
		string strName = (string)dr["PatternName"];
%>			<li><a href="javascript:void(0)" onclick="selectPattern('<%= strName.Replace("\\", "\\\\").Replace("'", "\\'") %>')"><%= Server.HtmlEncode(strName) %></a></li>
<%
	}
	dr.Close();
%>		</ul>
		<input type="button" value="キャンセル" onclick="window.close()">
	</body>
</HTML>
