<%@ Page language="c#" Codebehind="OutputListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.OutputListR" %>
<HTML>
	<HEAD>
		<title>出力一覧</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
<% if (m_strMediaName == null) { %>
		<%= Session["ErrorMessage"] %>
<% } else { %>
		<h4><%: m_strMediaName %>　<%= m_dtNewsDate.ToString("yyyy/MM/dd") %>　面<%= m_strSectionID %>　版<%= m_strEditionID %>　<%= m_strSeriesID %></h4>
		<form name="Form1" method="post" action="OutputJob.aspx">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MediaID" value="<%= m_strMediaID %>">
			<input type="hidden" name="NewsDate" value="<%= m_strNewsDate %>">
			<input type="hidden" name="SectionID" value="<%= m_strSectionID %>">
			<input type="hidden" name="EditionID" value="<%= m_strEditionID %>">
			<input type="hidden" name="Marker" value="">
			<table border="1">
				<tr>
					<th>頁</th><th>スタイル</th><th>色</th>
<% for (int i = 0; i < m_nProcessCount; i++) { %>
					<th>工程<%= PELMERIO.Constants.PROCESSID[i] %></th>
<% } %>
				</tr>
<%
	System.Data.OracleClient.OracleDataReader dr = LoadData();
	while (dr.Read())
	{
		string strPageID = dr["PageID"].ToString().Trim();
		string strStyleID = dr["StyleID"].ToString().Trim();
		// 色版：刷る版の頭文字を並べる（CMYK=カラー、K=モノクロ、その他=特色）
		string strColorType = (dr["PlaneC_A"].ToString() == "1" ? "C" : "") + (dr["PlaneM_A"].ToString() == "1" ? "M" : "")
			+ (dr["PlaneY_A"].ToString() == "1" ? "Y" : "") + (dr["PlaneK_A"].ToString() == "1" ? "K" : "");
%>
				<tr>
					<td><%= strPageID %></td>
					<td><%= dr["StyleName"] %></td>
					<td><%= strColorType %></td>
<%
		for (int i = 0; i < m_nProcessCount; i++)
		{
			char chProcess = PELMERIO.Constants.PROCESSID[i];
			object objGenreName = dr["GenreName_" + chProcess];
			string strBasis = dr["BuildBasis_" + chProcess].ToString().Trim();
			string strOutput = dr["Output_" + chProcess].ToString().Trim();
%>
					<td>
<%			if (objGenreName is string) { %>
						<input type="checkbox" name="Marker" value="<%= Server.HtmlEncode(strPageID + ":" + chProcess + ":" + objGenreName + ":" + strColorType + ":" + strStyleID) %>">
						<%= objGenreName %>
						台紙:<%= strBasis == "0" ? "未" : strBasis == "7" ? "依頼中" : strBasis %>
						出力:<%= strOutput == "0" ? "未" : strOutput == "7" ? "依頼中" : strOutput %>
<%			} else { %>
						－
<%			} %>
					</td>
<%		} %>
				</tr>
<%
	}
	dr.Close();
%>
			</table>
			<input type="submit" value="出力">
		</form>
<% } %>
	</body>
</HTML>
