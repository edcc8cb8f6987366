<%@ Page language="c#" Codebehind="PageListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.PageListR" %>
<HTML>
	<HEAD>
		<title>面構成（頁）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		var PROCESSID = "<%= PELMERIO.Constants.PROCESSID %>";
		var PROCESSCOUNT = <%= m_nProcessCount %>;

		// 画面の頁情報（1頁 = PageID,StyleID,ColorID,AdvertHeight,{ProcessID,ReferProcessID,GenreID,GenreName}...）
		function getRows()
		{
			var f = document.Form1;
			var rows = new Array();
			for (var i = 0; f["PageID_" + i] != null; i++)
			{
				var s = f["PageID_" + i].value + "," + f["StyleID_" + i].value + "," + f["ColorID_" + i].value + "," + f["AdvertHeight_" + i].value;
				for (var j = 0; j < PROCESSCOUNT; j++)
					s += "," + f["ProcessID_" + i + "_" + j].value + "," + f["ReferProcessID_" + i + "_" + j].value
						+ "," + f["GenreID_" + i + "_" + j].value + "," + f["GenreName_" + i + "_" + j].value;
				rows.push(s);
			}
			return rows;
		}
		// PageInfo：各頁の先頭に1文字、末尾に「／」
		function makePageInfo(rows)
		{
			var s = "";
			for (var i = 0; i < rows.length; i++)
				s += "*" + rows[i] + "／";
			return s;
		}
		function selectedRow()
		{
			var sel = document.getElementsByName("sel");
			for (var i = 0; i < sel.length; i++)
				if (sel[i].checked) return i;
			return -1;
		}
		function newRow()
		{
			var s = "00,01,01,0";
			for (var j = 0; j < PROCESSCOUNT; j++)
				s += "," + PROCESSID.charAt(j) + ",,000,(未定)";
			return s;
		}
		function postBack(act, rows)
		{
			for (var i = 0; i < rows.length; i++)
			{
				var a = rows[i].split(",");
				a[0] = (i + 1 < 10 ? "0" : "") + (i + 1);
				rows[i] = a.join(",");
			}
			var f = document.Form1;
			f.ACT.value = act;
			f.PageInfo.value = makePageInfo(rows);
			f.Modify.value = "変更";
			f.action = "PageListR.aspx";
			f.target = "_self";
			f.submit();
		}
		// 頁の挿入（選択頁の前）・追加（選択頁の後）・削除
		function doInsert()
		{
			var rows = getRows();
			var i = selectedRow();
			rows.splice(i < 0 ? 0 : i, 0, newRow());
			postBack("<%= PELMERIO.Constants.IDN_PAGE_INSERT %>", rows);
		}
		function doAppend()
		{
			var rows = getRows();
			var i = selectedRow();
			rows.splice(i < 0 ? rows.length : i + 1, 0, newRow());
			postBack("<%= PELMERIO.Constants.IDN_PAGE_APPEND %>", rows);
		}
		function doDelete()
		{
			var i = selectedRow();
			if (i < 0) { alert("頁を選択してください"); return; }
			var rows = getRows();
			rows.splice(i, 1);
			postBack("<%= PELMERIO.Constants.IDN_PAGE_DELETE %>", rows);
		}
		// パターン呼出し：PatternLoadDLG が選んだ名前で呼ぶ
		function doPattern()
		{
			window.open("../DLG/PatternLoadDLG.aspx?NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaID=<%= Server.UrlEncode(m_strMediaID) %>", "PatternLoadDLG", "width=320,height=400");
		}
		function PatternLoad(name)
		{
			var f = document.Form1;
			f.ACT.value = "<%= PELMERIO.Constants.IDN_PAGE_PATTERNLOAD %>";
			f.PatternName.value = name;
			f.PageInfo.value = "";
			f.action = "PageListR.aspx";
			f.target = "_self";
			f.submit();
		}
		// 保存：PageEntry が tPages を書き、一覧に戻す（PageListL の保存ボタンから）
		function Save(fixed)
		{
			var f = document.Form1;
			if (fixed != null) f.Fixed.value = fixed;
			f.PageInfo.value = makePageInfo(getRows());
			f.action = "PageEntry.aspx";
			window.open("", "PageEntry", "width=320,height=160");
			f.target = "PageEntry";
			f.submit();
		}
		</script>
	</HEAD>
	<body>
		<form name="Form1" method="post" action="PageListR.aspx" onchange="this.Modify.value='変更'">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MediaID" value="<%= m_strMediaID %>">
			<input type="hidden" name="NewsDate" value="<%= m_strNewsDate %>">
			<input type="hidden" name="SectionID" value="<%= m_strSectionID %>">
			<input type="hidden" name="EditionID" value="<%= m_strEditionID %>">
			<input type="hidden" name="DateType" value="<%= Request["DateType"] %>">
			<input type="hidden" name="DateBegin" value="<%= m_strDateBegin %>">
			<input type="hidden" name="DateEnd" value="<%= m_strDateEnd %>">
			<input type="hidden" name="ProcessCount" value="<%= m_nProcessCount %>">
			<input type="hidden" name="Fixed" value="<%= m_bFixedID ? "1" : "0" %>">
			<input type="hidden" name="Modify" value="<%= m_strAddNew != "" ? m_strAddNew : Request["Modify"] %>">
			<input type="hidden" name="PageInfo" value="">
			<input type="hidden" name="ACT" value="">
			<input type="hidden" name="PatternName" value="">
			<%= m_strNewsName %>　<%= m_dtNewsDate.ToString("yyyy/MM/dd") %>　段数 <%= m_nStageCount %>
			　版名 <input type="text" name="PressName" value="<%: m_strMediaName %>"> <%= m_strAddNew %><br>
			<input type="button" value="挿入" onclick="doInsert()">
			<input type="button" value="追加" onclick="doAppend()">
			<input type="button" value="削除" onclick="doDelete()">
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
					<td><input type="radio" name="sel" value="<%= i %>"></td>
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
		</form>
	</body>
</HTML>
