<%@ Page language="c#" Codebehind="AdvertEditRU.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Advert.AdvertEditRU" %>
<% System.Data.DataTable dtColor = LoadColor();
   string dis = m_bBottomEditable ? "" : " disabled"; %>
<HTML>
	<HEAD>
		<title>下段広告</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
		var colExt = {};
<% foreach (System.Data.DataRow c in dtColor.Rows) { %>		colExt["<%= c["ColorID"].ToString().Trim() %>"] = "<%= c["FileExtension"].ToString().Trim() %>";
<% } %>
		// ファイル名 = 媒体外部ID + 月日 + 広告位置外部ID + サブID + 面名 + "." + 拡張子
		function MakeName() {
			var f = document.Form1;
			f.FileName.value = f.ExMediaID.value + f.MMDD.value + f.ExAdvertID.value + f.SubID.value + f.GenreName.value + "." + colExt[f.ColorID.value];
		}
		// 広告入力画面 (AdvertEdit) が読む：掲載,位置,色,ファイル名,広告主,備考
		function GetUD() {
			var f = document.Form1;
			return (f.PrintFlag.checked ? "1" : "0") + "," + f.LocateID.value + "," + f.ColorID.value + ","
				+ f.FileName.value + "," + f.OwnerName.value + "," + f.Remark.value;
		}
		function Init() {
			var f = document.Form1;
			if (f.PrintFlag.checked && f.FileName.value == "" && f.ColorID.value != "") MakeName();
		}
		</script>
	</HEAD>
	<body onload="Init()">
		<form name="Form1" onsubmit="return false">
			<input type="hidden" name="STL" value="<%= m_strStyleID %>">
			<input type="hidden" name="GID" value="<%= m_strGenreID %>">
			<input type="hidden" name="ExMediaID" value="<%= m_strExMediaID %>">
			<input type="hidden" name="MMDD" value="<%= m_strMMDD %>">
			<input type="hidden" name="ExAdvertID" value="<%= m_strExAdvertID %>">
			<input type="hidden" name="SubID" value="<%= m_strSubID %>">
			<input type="hidden" name="GenreName" value="<%= Server.HtmlEncode(m_strGenreName) %>">
			<b>下段広告</b> <%= m_strModify %>
			<table>
				<tr><td>掲載</td><td><input type="checkbox" name="PrintFlag"<%= m_bPrintFlag ? " checked" : "" %><%= dis %>></td></tr>
				<tr><td>位置</td><td><select name="LocateID" onchange="MakeName()"<%= dis %>>
<% foreach (System.Data.DataRow r in LoadLocation().Rows) { string id = r["LocateID"].ToString().Trim(); %>					<option value="<%= id %>"<%= id == m_strLocateID ? " selected" : "" %>><%= r["LocateName"] %>（<%= r["Stages"] %>段）</option>
<% } %>				</select></td></tr>
				<tr><td>色</td><td><select name="ColorID" onchange="MakeName()"<%= dis %>>
<% foreach (System.Data.DataRow c in dtColor.Rows) { string id = c["ColorID"].ToString().Trim(); %>					<option value="<%= id %>"<%= id == m_strColorID ? " selected" : "" %>><%= c["ColorName"] %> <%= c["Plane"] %></option>
<% } %>				</select></td></tr>
				<tr><td>ファイル名</td><td><input type="text" name="FileName" size="30" value="<%= Server.HtmlEncode(m_strFileID) %>"<%= dis %>></td></tr>
				<tr><td>広告主</td><td><input type="text" name="OwnerName" size="30" value="<%= Server.HtmlEncode(m_strOwnerName) %>"<%= dis %>></td></tr>
				<tr><td>備考</td><td><input type="text" name="Remark" size="30" value="<%= Server.HtmlEncode(m_strComment) %>"<%= dis %>></td></tr>
				<tr><td>段数</td><td>記事 <%= m_nKijiStages %> 段 / 広告 <%= m_nAdvStages %> 段 / 全 <%= m_nTotalStages %> 段
					<select id="RowHeight" runat="server"></select></td></tr>
			</table>
		</form>
	</body>
</HTML>
