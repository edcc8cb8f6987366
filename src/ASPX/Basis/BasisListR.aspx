<%@ Page language="c#" Codebehind="BasisListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.BasisListR" %>
<%@ Import Namespace="System.Data.OracleClient" %>
<HTML>
	<HEAD>
		<title>台紙作成：面一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function SetMarker(chk, nIndex, strPageID)
		{
			document.getElementsByName("Marker")[nIndex].value = chk.checked ? strPageID : "";
		}
		</script>
	</HEAD>
	<body>
		<p><%: m_strMediaName %>　<%= m_strNewsDate %>　版 <%= m_strSectionID %>　地域面 <%= m_strEditionID %></p>
		<form name="Form1" method="post" action="BasisBuildJob.aspx">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MediaID" value="<%= m_strMediaID %>">
			<input type="hidden" name="NewsDate" value="<%= m_strNewsDate %>">
			<input type="hidden" name="SectionID" value="<%= m_strSectionID %>">
			<input type="hidden" name="EditionID" value="<%= m_strEditionID %>">
			<input type="hidden" name="PageCount" value="<%= m_nPageCount %>">
			<table border="1">
				<tr><th>作成</th><th>ページ</th><th>工程</th><th>面名</th><th>スタイル</th><th>下段広告</th><th>台紙</th></tr>
<% OracleDataReader dr = LoadData();
   int nIndex = 0;
   while (dr.Read()) {
	string strPageID = ((string)dr["PageID"]).Trim();
	string strBuild = ((string)dr["BuildBasis"]).Trim(); %>
				<tr>
					<td><input type="checkbox" onclick="SetMarker(this, <%= nIndex %>, '<%= strPageID %>')">
						<input type="hidden" name="Marker" value="">
						<input type="hidden" name="Builded" value="<%= strBuild %>">
						<input type="hidden" name="GenreID" value="<%= ((string)dr["GenreID"]).Trim() %>">
						<input type="hidden" name="StyleID" value="<%= ((string)dr["StyleID"]).Trim() %>">
						<input type="hidden" name="PageNumber" value="<%= Convert.ToInt32(strPageID) %>">
						<input type="hidden" name="ProcessID" value="<%= ((string)dr["ProcessID"]).Trim() %>">
						<input type="hidden" name="AdvertHeight" value="<%= dr["AdvertHeight"] %>"></td>
					<td><%= strPageID %></td><td><%= dr["ProcessID"] %></td><td><%= dr["GenreName"] %></td><td><%= dr["StyleName"] %></td>
					<td><%= dr["AdvertHeight"] %>段</td><td><%= strBuild == "0" ? "未作成" : strBuild == "7" ? "作成依頼済" : strBuild %></td>
				</tr>
<%	nIndex++;
   }
   dr.Close(); %>
			</table>
			<select name="MakeMode">
				<option value="3" selected>未作成の面のみ</option>
				<option value="1">作成済の面は欄外・ガイドのみ</option>
				<option value="0">作成済の面も作り直す</option>
			</select>
			<input type="submit" value="台紙作成">
		</form>
	</body>
</HTML>
