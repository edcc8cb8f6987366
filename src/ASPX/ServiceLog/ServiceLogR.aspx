<%@ Page language="c#" Codebehind="ServiceLogR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.ServiceLog.ServiceLogR" %>
<HTML>
	<HEAD>
		<title>サービスログ</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<table border="1">
			<tr><th>日時</th><th>媒体</th><th>種別</th><th>結果</th><th>内容</th></tr>
<% while (m_sqlDR.Read()) { %>			<tr>
				<td><%= ((DateTime)m_sqlDR["LogTime"]).ToString("yyyy/MM/dd HH:mm:ss") %></td>
				<td><%: m_sqlDR["MediaName"] %></td>
				<td><%= m_sqlDR["LogType"] %></td>
				<td><%= m_sqlDR["ResultString"] %></td>
				<td><%= m_sqlDR["Message"] %></td>
			</tr>
<% } %>		</table>
	</body>
</HTML>
