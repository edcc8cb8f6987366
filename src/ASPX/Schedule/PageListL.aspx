<%@ Page language="c#" Codebehind="PageListL.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.PageListL" %>
<HTML>
	<HEAD>
		<title>面構成（頁）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// 保存：右画面の頁情報を PageEntry へ
		function doSave()
		{
			parent.frames["PageListR"].Save(document.Form1.chkFixed.checked ? "1" : "0");
		}
		// 戻る：ロックを解除して一覧へ（PageWait が ScheduleList に戻す）
		function doClose()
		{
			window.open("PageWait.aspx?ACT=CLOSE&NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=<%= Server.UrlEncode(m_strMediaID) %>&NDT=<%= Server.UrlEncode(m_strNewsDate) %>&SID=<%= Server.UrlEncode(m_strSectionID) %>&EID=<%= Server.UrlEncode(m_strEditionID) %>&DateType=<%= Server.UrlEncode(m_strDateType) %>&DateBegin=<%= Server.UrlEncode(m_strDateBegin) %>&DateEnd=<%= Server.UrlEncode(m_strDateEnd) %>",
				"PageWait", "width=360,height=160");
		}
		</script>
	</HEAD>
	<body>
		<form name="Form1">
			<b><%: m_strMediaName %></b>　<%= m_dtNewsDate.ToString("yyyy/MM/dd") %>　<%= m_strSeriesID %>　<%= m_strSectionID %>部 <%= m_strEditionID %>版　工程数 <%= m_nProcessCount %>
			　<%= m_bFixedMark ? "確定済" : "未確定" %>　<%= m_strSendStatus == "5" ? "送信済" : "" %><br>
			<label><input type="checkbox" name="chkFixed" value="1"<%= m_bFixedMark ? " checked" : "" %><%= m_bCanFix ? "" : " disabled" %>>確定</label>
			<input type="button" value="保存" onclick="doSave()">
			<input type="button" value="戻る" onclick="doClose()">
		</form>
<%
	foreach (string strGenreID in m_strSwitchGenreList.Split(','))
	{
		if (strGenreID.Trim() == "") continue;
%>		<div><%= strGenreID.Trim() %> <%= GetGenreName(strGenreID.Trim()) %>：
<%
		System.Data.OracleClient.OracleDataReader dr = ReadGenreInfo(strGenreID.Trim());
		while (dr.Read())
		{
%>			<%= dr["ProcessID"] %>-<%= dr["PageID"] %>(<%= dr["GenreName"] %>)
<%
		}
		dr.Close();
%>		</div>
<% } %>	</body>
</HTML>
