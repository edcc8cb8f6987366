<%@ Page language="c#" Codebehind="mLockInfo.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mLockInfo.mLockInfo" %>
<HTML>
	<HEAD>
		<title>ロック情報</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>ロック情報</h3>
		<table border="1">
			<tr><th>ユーザー</th><th>端末</th><th>時刻</th><th>業務</th><th>新聞</th><th>媒体</th><th>発行日</th><th>部</th><th>版</th><th>ページ</th><th>面名</th></tr>
<% while (m_sqlDR.Read()) { %>			<tr><td><%= m_sqlDR["LockUser"] %></td><td><%= m_sqlDR["LockAddr"] %></td><td><%= m_sqlDR["LockTime"] %></td><td><%= m_sqlDR["JobName"] %></td><td><%= m_sqlDR["NewsID"] %></td><td><%: m_sqlDR["MediaName"] %></td><td><%= m_sqlDR["NewsDate"] %></td><td><%= m_sqlDR["SectionID"] %></td><td><%= m_sqlDR["EditionID"] %></td><td><%= m_sqlDR["PageID"] %></td><td><%= m_sqlDR["GenreName"] %></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="../mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
