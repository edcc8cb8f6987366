<%@ Page language="c#" Codebehind="AdvertEditRL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Advert.AdvertEditRL" %>
<% System.Data.DataTable dtLocation = LoadLocation();
   System.Data.DataTable dtColor = LoadColor();
   // 登録済み（なければ広告パターン）の記事中広告と、追加用の空き行 3 つ
   System.Collections.ArrayList rows = new System.Collections.ArrayList();
   System.Data.OracleClient.OracleDataReader dr = LoadData();
   while (dr.Read())
	rows.Add(new string[] { "1", ((string)dr["LocateID"]).Trim(), ((string)dr["ColorID"]).Trim(), ((string)dr["FileName"]).Trim() });
   dr.Close();
   for (int k = 0; k < 3; k++) rows.Add(new string[] { "0", "", "", "" }); %>
<HTML>
	<HEAD>
		<title>記事中広告</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
		var locExt = {}, colExt = {};
<% foreach (System.Data.DataRow r in dtLocation.Rows) { %>		locExt["<%= r["LocateID"].ToString().Trim() %>"] = "<%= r["ExternalID"].ToString().Trim() %>";
<% } foreach (System.Data.DataRow c in dtColor.Rows) { %>		colExt["<%= c["ColorID"].ToString().Trim() %>"] = "<%= c["FileExtension"].ToString().Trim() %>";
<% } %>		var nRows = <%= rows.Count %>;
		function F(name, i) { return document.getElementById(name + i); }
		// ファイル名 = 媒体外部ID + 月日 + 広告位置外部ID + "01" + 面名 + "." + 拡張子
		function MakeName(i) {
			var loc = F("LocateID", i).value, col = F("ColorID", i).value;
			if (loc == "" || col == "") return;
			F("FileName", i).value = "<%= m_strExMediaID %>" + "<%= m_strMMDD %>" + locExt[loc] + "01" + document.Form1.GenreName.value + "." + colExt[col];
		}
		// 広告入力画面 (AdvertEdit) が読む：行ごとに 掲載,位置,色,ファイル名
		function GetLD() {
			var ld = [];
			for (var i = 0; i < nRows; i++)
				ld.push((F("Flag", i).checked ? "1" : "0") + "," + F("LocateID", i).value + "," + F("ColorID", i).value + "," + F("FileName", i).value);
			return ld;
		}
		function Init() {
			for (var i = 0; i < nRows; i++)
				if (F("Flag", i).checked && F("FileName", i).value == "") MakeName(i);
		}
		</script>
	</HEAD>
	<body onload="Init()">
		<form name="Form1" onsubmit="return false">
			<input type="hidden" name="GenreName" value="<%= Server.HtmlEncode(m_strGenreName) %>">
			<b>記事中広告</b>
			<table border="1">
				<tr><th>掲載</th><th>位置</th><th>色</th><th>ファイル名</th></tr>
<% for (int i = 0; i < rows.Count; i++) { string[] row = (string[])rows[i]; %>				<tr>
					<td><input type="checkbox" id="Flag<%= i %>"<%= row[0] == "1" ? " checked" : "" %>></td>
					<td><select id="LocateID<%= i %>" onchange="MakeName(<%= i %>)"><option value=""></option>
<% foreach (System.Data.DataRow r in dtLocation.Rows) { string id = r["LocateID"].ToString().Trim(); %>						<option value="<%= id %>"<%= id == row[1] ? " selected" : "" %>><%= r["LocateName"] %></option>
<% } %>					</select></td>
					<td><select id="ColorID<%= i %>" onchange="MakeName(<%= i %>)"><option value=""></option>
<% foreach (System.Data.DataRow c in dtColor.Rows) { string id = c["ColorID"].ToString().Trim(); %>						<option value="<%= id %>"<%= id == row[2] ? " selected" : "" %>><%= c["ColorName"] %> <%= c["Plane"] %></option>
<% } %>					</select></td>
					<td><input type="text" id="FileName<%= i %>" size="30" value="<%= Server.HtmlEncode(row[3]) %>"></td>
				</tr>
<% } %>			</table>
		</form>
	</body>
</HTML>
