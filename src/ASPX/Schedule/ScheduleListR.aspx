<%@ Page language="c#" Codebehind="ScheduleListR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ScheduleListR" %>
<HTML>
	<HEAD>
		<title>面構成（一覧）</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		var g_strQuery = "NewsID=<%= Server.UrlEncode(m_strNewsID) %>&MediaID=<%= Server.UrlEncode(m_strMediaID) %>&DateType=<%= Server.UrlEncode("" + m_strDateType) %>&DateBegin=<%= Server.UrlEncode(m_strDateBegin) %>&DateEnd=<%= Server.UrlEncode(m_strDateEnd) %>";
		var g_strPageList = null;

		// 部の追加・削除
		function doAction(action, newsDate, sectionID, editionID)
		{
			if (action == "<%= PELMERIO.Constants.IDN_SECTIONDELETE %>" && !confirm(newsDate + " " + sectionID + "部" + editionID + "版を削除しますか？"))
				return;
			var f = document.Form1;
			f.Action.value = action;
			f.NewsDate.value = newsDate;
			f.SectionID.value = sectionID;
			f.EditionID.value = editionID;
			f.submit();
		}

		// 面構成を開く：PageWait で部をロックし、閉じたら面構成へ
		function openPage(newsDate, sectionID, editionID, seriesID)
		{
			g_strPageList = "PageList.aspx?" + g_strQuery + "&NewsDate=" + newsDate + "&SectionID=" + sectionID
				+ "&EditionID=" + editionID + "&SeriesID=" + encodeURIComponent(seriesID);
			var w = window.open("PageWait.aspx?ACT=OPEN&NID=<%= Server.UrlEncode(m_strNewsID) %>&MID=<%= Server.UrlEncode(m_strMediaID) %>&NDT=" + newsDate
				+ "&SID=" + sectionID + "&EID=" + editionID + "&" + g_strQuery, "PageWait", "width=360,height=160");
			var t = setInterval(function() {
				if (w.closed) { clearInterval(t); if (g_strPageList != null) parent.location.href = g_strPageList; }
			}, 300);
		}

		// PageWait が編集を断ったとき：一覧に戻る
		function goBack()
		{
			g_strPageList = null;
			location.replace("ScheduleListR.aspx?" + g_strQuery);
		}
		</script>
	</HEAD>
	<body>
		<h4><%: m_strMediaName %>　<%= m_strDateBegin %> ～ <%= m_strDateEnd %></h4>
		<form name="Form1" method="post" action="ScheduleListR.aspx">
			<input type="hidden" name="NewsID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MediaID" value="<%= m_strMediaID %>">
			<input type="hidden" name="DateType" value="<%= m_strDateType %>">
			<input type="hidden" name="DateBegin" value="<%= m_strDateBegin %>">
			<input type="hidden" name="DateEnd" value="<%= m_strDateEnd %>">
			<input type="hidden" name="Action" value="">
			<input type="hidden" name="NewsDate" value="">
			<input type="hidden" name="SectionID" value="">
			<input type="hidden" name="EditionID" value="">
			<table border="1" cellspacing="0" id="tblSchedule">
				<tr><th>日付</th><th><%= m_strPressInterval == PELMERIO.Constants.IDS_PRESSINTERVAL_SPECIAL ? "版名" : "系列" %></th><th>部</th><th>版</th><th>頁数</th><th>送信</th><th>確定</th><th>広告入力中</th><th>面建て中</th><th></th></tr>
<%
	string strLastDate = "";
	foreach (string strData in m_arNewsData)
	{
		string[] f = strData.Split(',');
		string strDate = Convert.ToDateTime(f[0]).ToString("yyyy/MM/dd");
		bool bFirst = (strDate != strLastDate);
		strLastDate = strDate;
%>				<tr>
					<td><% if (bFirst) { %><%= strDate %><% if (f[2] != "") { %> <input type="button" value="部追加" onclick="doAction('<%= PELMERIO.Constants.IDN_SECTIONAPPEND %>','<%= strDate %>','','')"><% } } %></td>
					<td><%= f[1] %></td><td><%= f[2] %></td><td><%= f[3] %></td><td><%= f[4] %></td>
					<td><%= f[5] == "5" ? "送信済" : f[5] %></td><td><%= f[6] == "true" ? "確定" : "" %></td><td><%= f[7] %></td><td><%= f[8] %></td>
					<td><a href="javascript:openPage('<%= strDate %>','<%= f[2] %>','<%= f[3] %>','<%= f[1].Replace("'", "\\'") %>')">面構成</a>
<% if (f[2] != "") { %>						<input type="button" value="削除" onclick="doAction('<%= PELMERIO.Constants.IDN_SECTIONDELETE %>','<%= strDate %>','<%= f[2] %>','<%= f[3] %>')">
<% } %>					</td>
				</tr>
<% } %>			</table>
		</form>
	</body>
</HTML>
