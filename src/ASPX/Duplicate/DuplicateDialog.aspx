<%@ Page language="c#" Codebehind="DuplicateDialog.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Duplicate.DuplicateDialog" %>
<HTML>
	<HEAD>
		<title>副本の複製</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
		// チェックした地域の日付と号だけを送る
		function OnCheck(box) {
			document.getElementById("date" + box.value).disabled = !box.checked;
			document.getElementById("series" + box.value).disabled = !box.checked;
		}
		</script>
	</HEAD>
	<body>
		<h3>副本の複製</h3>
		<p>複製元：<%: m_strMediaName %>　<%= m_strRegionName %>　<%= m_dtNewsDate.ToString("yyyy/MM/dd") %>　セクション <%= m_strSectionID %>　版 <%= m_strEditionID %>　号 <%= m_strSeriesID %></p>
		<form name="Form1" method="post" action="DuplicateUpdate.aspx">
			<input type="hidden" name="txtNewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="txtMediaID" value="<%= m_strMediaID %>">
			<input type="hidden" name="txtRegionID" value="<%= m_strRegionID %>">
			<input type="hidden" name="txtNewsDate" value="<%= m_dtNewsDate.ToString("yyyy/MM/dd") %>">
			<input type="hidden" name="txtSectionID" value="<%= m_strSectionID %>">
			<input type="hidden" name="txtEditionID" value="<%= m_strEditionID %>">
			<table border="1">
				<tr><th></th><th>地域</th><th>発行日</th><th>号</th></tr>
<% int nSeries;
bool bSeries = int.TryParse(m_strSeriesID, out nSeries);
foreach (System.Data.DataRow dr in m_dtRegionMaster.Rows) {
	string strRegionID = Convert.ToString(dr["REGIONID"]);
	if (strRegionID == m_strRegionID) continue;
	int nDateAdjust = dr["DATEADJUST"] == DBNull.Value ? 0 : Convert.ToInt32(dr["DATEADJUST"]);
	int nSeriesAdjust = dr["SERIESADJUST"] == DBNull.Value ? 0 : Convert.ToInt32(dr["SERIESADJUST"]);
	string strDate = m_dtNewsDate.AddDays(nDateAdjust - m_intDateAdjust).ToString("yyyy/MM/dd");
	string strSeries = bSeries ? (nSeries + nSeriesAdjust - m_intSeriesAdjust).ToString() : m_strSeriesID; %>
				<tr>
					<td><input type="checkbox" name="txtDlcRegionID" value="<%= strRegionID %>" onclick="OnCheck(this)"></td>
					<td><%= dr["REGIONNAME"] %></td>
					<td><input type="text" name="txtDlcNewsDate" id="date<%= strRegionID %>" value="<%= strDate %>" size="10" disabled></td>
					<td><input type="text" name="txtDlcNSeriesID" id="series<%= strRegionID %>" value="<%= strSeries %>" size="6" disabled></td>
				</tr>
<% } %>			</table>
			<input type="submit" value="複製">
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
