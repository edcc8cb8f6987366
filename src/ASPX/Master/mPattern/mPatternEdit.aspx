<%@ Page language="c#" Codebehind="mPatternEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mPattern.mPatternEdit" %>
<HTML>
	<HEAD>
		<title>紙面パターン編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		var PROCESSCOUNT = <%= m_nProcessCount %>;

		// PageInfo：1頁 = PageID,StyleID,ColorID,AdvertHeight,{ProcessID,ReferProcessID,GenreID,GenreName}... 先頭に1文字、末尾に「／」
		function makePageInfo()
		{
			var f = document.Form1;
			var s = "";
			for (var i = 0; f["PageID_" + i] != null; i++)
			{
				s += "*" + f["PageID_" + i].value + "," + f["StyleID_" + i].value + "," + f["ColorID_" + i].value + "," + f["AdvertHeight_" + i].value;
				for (var j = 0; j < PROCESSCOUNT; j++)
					s += "," + f["ProcessID_" + i + "_" + j].value + "," + f["ReferProcessID_" + i + "_" + j].value
						+ "," + f["GenreID_" + i + "_" + j].value + "," + f["GenreName_" + i + "_" + j].value;
				s += "／";
			}
			return s;
		}
		function selectedPage()
		{
			var sel = document.getElementsByName("sel");
			for (var i = 0; i < sel.length; i++)
				if (sel[i].checked) return sel[i].value;
			return "";
		}
		function submitAct(act)
		{
			var f = document.Form1;
			f.ACT.value = act;
			f.PageInfo.value = makePageInfo();
			f.submit();
		}
		// 頁の挿入（選択頁の前）・追加（選択頁の後）・削除
		function doInsert()
		{
			var p = selectedPage();
			document.Form1.PageID.value = (p == "") ? "1" : p;
			submitAct("<%= PELMERIO.Constants.IDN_PAGE_INSERT %>");
		}
		function doAppend()
		{
			var p = selectedPage();
			document.Form1.PageID.value = (p == "") ? "<%= m_arNewsData.Count %>" : p;
			submitAct("<%= PELMERIO.Constants.IDN_PAGE_APPEND %>");
		}
		function doDelete()
		{
			var p = selectedPage();
			if (p == "") { alert("頁を選択してください"); return; }
			document.Form1.PageID.value = p;
			submitAct("<%= PELMERIO.Constants.IDN_PAGE_DELETE %>");
		}
		// パターン呼出：PatternLoadDLG が選んだ名前で PatternLoad(name) を呼ぶ
		function doPattern()
		{
			window.open("../../DLG/PatternLoadDLG.aspx?NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaID=<%= Server.UrlEncode(m_strMediaID) %>", "PatternLoadDLG", "width=320,height=400");
		}
		function PatternLoad(name)
		{
			var f = document.Form1;
			f.ACT.value = "<%= PELMERIO.Constants.IDN_PAGE_PATTERNLOAD %>";
			f.PatternName.value = name;
			f.PageInfo.value = "";
			f.submit();
		}
		function doEntry()
		{
			submitAct("ENT");
		}
		function doRemove()
		{
			if (!confirm("パターンを削除しますか？")) return;
			submitAct("DEL");
		}
		</script>
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mPatternEdit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="OldPatternName" value="<%= Server.HtmlEncode(Request["OldPatternName"] != null ? Request["OldPatternName"] : m_strPatternName) %>">
			<input type="hidden" name="AddNew" value="<%= m_bAddNew %>">
			<input type="hidden" name="ProcessCount" value="<%= m_nProcessCount %>">
			<input type="hidden" name="PageInfo" value="">
			<input type="hidden" name="PageID" value="">
			<input type="hidden" name="ACT" value="">
			<%= m_strNewsName %>　<%: m_strMediaName %>　段数 <%= m_nStageCount %>　<%= m_bAddNew ? "新規" : "" %> <%= m_strAddNew %><br>
			パターン名 <input type="text" name="PatternName" value="<%= Server.HtmlEncode(m_strPatternName) %>">
			表示順 <input type="text" name="ViewOrder" size="4" value="<%= m_nViewOrder %>"><br>
			<input type="button" value="挿入" onclick="doInsert()">
			<input type="button" value="追加" onclick="doAppend()">
			<input type="button" value="削除" onclick="doDelete()">
			挿入頁の面 <input type="text" name="GenreID" size="3" value="000"> <input type="text" name="GenreName" size="10" value="未定">
			<input type="button" value="パターン呼出" onclick="doPattern()">
			<table border="1" cellspacing="0" id="tblPages">
				<tr><th></th><th>頁</th><th>形態</th><th>色</th><th>広告段</th>
<% for (int j = 0; j < m_nProcessCount; j++) { %>					<th>工程<%= PELMERIO.Constants.PROCESSID[j] %>：参照 / 面</th>
<% } %>				</tr>
<%
	for (int i = 0; i < m_arNewsData.Count; i++)
	{
		string[] f = ((string)m_arNewsData[i]).Split(',');
%>				<tr>
					<td><input type="radio" name="sel" value="<%= f[0] %>"></td>
					<td><input type="hidden" name="PageID_<%= i %>" value="<%= f[0] %>"><%= f[0] %></td>
					<td><select name="StyleID_<%= i %>">
<% foreach (System.Data.DataRow dr in m_dtStyle.Rows) { %>						<option value="<%= dr["StyleID"] %>"<%= dr["StyleID"].ToString() == f[1] ? " selected" : "" %>><%= dr["StyleName"] %></option>
<% } %>					</select></td>
					<td><select name="ColorID_<%= i %>">
<% foreach (System.Data.DataRow dr in m_dtColor.Rows) { %>						<option value="<%= dr["ColorID"] %>"<%= dr["ColorID"].ToString() == f[2] ? " selected" : "" %>><%= dr["ColorName"] %></option>
<% } %>					</select></td>
					<td><input type="text" name="AdvertHeight_<%= i %>" size="3" value="<%= f[3] %>"></td>
<%
		for (int j = 0; j < m_nProcessCount && 7 + 4 * j < f.Length; j++)
		{
%>					<td><input type="hidden" name="ProcessID_<%= i %>_<%= j %>" value="<%= f[4 + 4 * j] %>">
						<select name="ReferProcessID_<%= i %>_<%= j %>"><option value=""></option>
<% for (int k = 0; k < m_nProcessCount; k++) { if (k == j) continue; string strP = PELMERIO.Constants.PROCESSID[k].ToString(); %>							<option value="<%= strP %>"<%= strP == f[5 + 4 * j] ? " selected" : "" %>><%= strP %></option>
<% } %>						</select>
						<input type="text" name="GenreID_<%= i %>_<%= j %>" size="3" value="<%= f[6 + 4 * j] %>">
						<input type="hidden" name="GenreName_<%= i %>_<%= j %>" value="<%= f[7 + 4 * j] %>"><%= f[7 + 4 * j] %></td>
<% } %>				</tr>
<% } %>			</table>
			<input type="button" value="登録" onclick="doEntry()">
<% if (!m_bAddNew) { %>			<input type="button" value="パターン削除" onclick="doRemove()">
<% } %>			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
