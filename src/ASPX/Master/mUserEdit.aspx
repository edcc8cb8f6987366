<%@ Page language="c#" Codebehind="mUserEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mUserEdit" %>
<% bool bRow = m_sqlDR != null && m_sqlDR.Read(); %>
<HTML>
	<HEAD>
		<title>ユーザー編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function doDelete()
		{
			if (!confirm("削除しますか？")) return;
			document.Form1.ACTION.value = "DEL";
			document.Form1.submit();
		}
		</script>
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mUser/mUserEntry.aspx">
			<input type="hidden" name="UID" value="<%= Server.HtmlEncode(m_strUserID) %>">
			<input type="hidden" name="ACTION" value="">
			<table>
				<tr><td>ユーザーID</td><td><input type="text" name="UserID" value="<%= bRow ? Server.HtmlEncode(((string)m_sqlDR["UserID"]).Trim()) : "" %>"></td></tr>
				<tr><td>ユーザー名</td><td><input type="text" name="UserName" value="<%= bRow ? Server.HtmlEncode(((string)m_sqlDR["UserName"]).Trim()) : "" %>"></td></tr>
				<tr><td>パスワード</td><td><input type="password" name="Password" value="<%= bRow ? Server.HtmlEncode(((string)m_sqlDR["Password"]).Trim()) : "" %>"></td></tr>
				<tr><td>備考</td><td><input type="text" name="Comment" value="<%= bRow ? Server.HtmlEncode(((string)m_sqlDR["Remark"]).Trim()) : "" %>"></td></tr>
			</table>
			<input type="checkbox" name="chkBuildPage" value="1" <%= bRow ? (string)m_sqlDR["CanBuildPage"] : "" %>>面構成<br>
			<input type="checkbox" name="chkMakeMount" value="1" <%= bRow ? (string)m_sqlDR["CanMakeMount"] : "" %>>台紙作成<br>
			<input type="checkbox" name="chkOutput" value="1" <%= bRow ? (string)m_sqlDR["CanOutput"] : "" %>>出力<br>
			<input type="checkbox" name="chkEditNotice" value="1" <%= bRow ? (string)m_sqlDR["CanEditNotice"] : "" %>>連絡事項<br>
			<input type="checkbox" name="chkViewSchedule" value="1" <%= bRow ? (string)m_sqlDR["CanViewSchedule"] : "" %>>予定表示<br>
			<input type="checkbox" name="chkViewOutputStatus" value="1" <%= bRow ? (string)m_sqlDR["CanViewOutputStatus"] : "" %>>出力状況<br>
			<input type="checkbox" name="chkViewServiceLog" value="1" <%= bRow ? (string)m_sqlDR["CanViewServiceLog"] : "" %>>サービスログ<br>
			<input type="checkbox" name="chkFixBuildedPage" value="1" <%= bRow ? (string)m_sqlDR["CanFixBuildedPage"] : "" %>>確定面修正<br>
			<input type="checkbox" name="chkReoutput" value="1" <%= bRow ? (string)m_sqlDR["CanReoutput"] : "" %>>再出力<br>
			<input type="checkbox" name="chkEditMaster" value="1" <%= bRow ? (string)m_sqlDR["CanEditMaster"] : "" %>>マスタ<br>
			<input type="checkbox" name="chkEditUser" value="1" <%= bRow ? (string)m_sqlDR["CanEditUser"] : "" %>>ユーザー<br>
			<input type="submit" value="保存">
<% if (bRow) { %>			<input type="button" value="削除" onclick="doDelete()">
<% } %>			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
