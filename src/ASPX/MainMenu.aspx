<%@ Page language="c#" Codebehind="MainMenu.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.MainMenu" %>
<HTML>
	<HEAD>
		<title>メインメニュー</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>メインメニュー</h3>
		<p>ユーザー：<%= m_strUserName %></p>
		<ul>
<% if (m_bCanBuildPage) { %>			<li><a href="Schedule/ScheduleList.aspx">面構成</a></li>
<% } if (m_bCanMakeMount) { %>			<li><a href="Basis/BasisFind.aspx">台紙作成</a></li>
<% } if (m_bCanOutput) { %>			<li><a href="Output/OutputList.aspx">出力</a></li>
<% } if (m_bCanEditNotice) { %>			<li><a href="Notice/Notice.aspx">連絡事項</a></li>
<% } if (m_bCanViewSchedule) { %>			<li><a href="ViewSchedule/ScheduleFind.aspx">予定表示</a></li>
<% } if (m_bCanViewOutputStatus) { %>			<li><a href="OutputStatus/OutputStatus.aspx">出力状況</a></li>
<% } if (m_bCanViewServiceLog || m_bCanFixBuildedPage || m_bCanReoutput) { %>			<li><a href="ServiceLog/ServiceLog.htm">サービスログ</a></li>
<% } if (m_bCanEditMaster || m_bCanEditUser) { %>			<li><a href="Master/mMenu.aspx">マスタ管理</a></li>
<% } %>		</ul>
		<a href="login.aspx">ログアウト</a>
	</body>
</HTML>
