<%@ Page language="c#" Codebehind="mUsers.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mUsers" %>
<HTML>
	<HEAD>
		<title>ユーザー</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// ユーザー編集画面を開く（UID 空で新規）
		function openEdit(uid)
		{
			window.open("mUserEdit.aspx?UID=" + encodeURIComponent(uid), "mUserEdit", "width=480,height=560,resizable=yes,scrollbars=yes");
		}
		// mUserEntry が保存後に呼ぶ
		function goBack()
		{
			location.replace("mUsers.aspx");
		}
		</script>
	</HEAD>
	<body>
		<h3>ユーザー</h3>
		<input type="button" value="新規" onclick="openEdit('')">
		<table border="1">
			<tr><th>ユーザーID</th><th>ユーザー名</th><th>面構成</th><th>予定表示</th><th>台紙作成</th><th>出力</th><th>出力状況</th><th>マスタ</th><th>確定面修正</th><th>再出力</th><th>ユーザー</th><th>連絡事項</th><th>サービスログ</th><th>備考</th></tr>
<% while (m_sqlDR.Read()) { string uid = m_sqlDR["UserID"].ToString(); %>			<tr><td><a href="javascript:openEdit('<%= uid.Replace("\\", "\\\\").Replace("'", "\\'") %>')"><%= Server.HtmlEncode(uid) %></a></td><td><%= Server.HtmlEncode(m_sqlDR["UserName"].ToString()) %></td><td><%= m_sqlDR["CanBuildPage"] %></td><td><%= m_sqlDR["CanViewSchedule"] %></td><td><%= m_sqlDR["CanMakeMount"] %></td><td><%= m_sqlDR["CanOutput"] %></td><td><%= m_sqlDR["CanViewOutputStatus"] %></td><td><%= m_sqlDR["CanEditMaster"] %></td><td><%= m_sqlDR["CanFixBuildedPage"] %></td><td><%= m_sqlDR["CanReoutput"] %></td><td><%= m_sqlDR["CanEditUser"] %></td><td><%= m_sqlDR["CanEditNotice"] %></td><td><%= m_sqlDR["CanViewServiceLog"] %></td><td><%= Server.HtmlEncode(m_sqlDR["Remark"].ToString()) %></td></tr>
<% } m_sqlDR.Close(); %>		</table>
		<a href="mMenu.aspx">マスタ管理</a>
	</body>
</HTML>
