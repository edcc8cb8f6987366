<%@ Page language="c#" Codebehind="mCalendarList.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mCalendar.mCalendarList" %>
<HTML>
	<HEAD>
		<title>発行カレンダー</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		// 登録エラー時に mCalendarList（ACT=ENT）から呼ばれる
		function goBack()
		{
			location.reload();
		}
		// チェックした日を別窓の mCalendarList（ACT=ENT）で適用し、終われば本画面を再表示
		function doEntry()
		{
			window.open("", "mCalendarEntry", "width=540,height=280");
			document.Form2.submit();
		}
		</script>
	</HEAD>
	<body>
		<h4><%= m_strNewsName %>　<%: m_strMediaName %></h4>
		<form name="Form1" method="get" action="mCalendarList.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			発行日 <input type="text" name="BeginDatePicker" size="10" value="<%= m_strDateBegin %>"> ～
			<input type="text" name="EndDatePicker" size="10" value="<%= m_strDateEnd %>">
			発行日を表示 <select name="Onday"><option value="true"<%= m_bOnday ? " selected" : "" %>>する</option><option value="false"<%= m_bOnday ? "" : " selected" %>>しない</option></select>
			休刊日を表示 <select name="Offday"><option value="true"<%= m_bOffday ? " selected" : "" %>>する</option><option value="false"<%= m_bOffday ? "" : " selected" %>>しない</option></select>
			<input type="submit" value="表示">
		</form>
		<form name="Form2" method="post" action="mCalendarList.aspx" target="mCalendarEntry">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="BeginDatePicker" value="<%= m_strDateBegin %>">
			<input type="hidden" name="EndDatePicker" value="<%= m_strDateEnd %>">
			<input type="hidden" name="Onday" value="<%= m_bOnday ? "true" : "false" %>">
			<input type="hidden" name="Offday" value="<%= m_bOffday ? "true" : "false" %>">
			<input type="hidden" name="ACT" value="ENT">
			<table border="1" cellspacing="0" id="tblCalendar">
				<tr><th>発行</th><th>発行日</th><th>号数</th></tr>
<%
	// 1日ずつ、tSchedule の制作日（発行日の前日）と突き合わせる
	bool bRow = m_sqlDR.Read();
	for (int i = 0; i <= m_nDateSpan; i++)
	{
		DateTime dtPress = m_dtBegin.AddDays(i);
		DateTime dtMake = dtPress.AddDays(-1);
		while (bRow && (DateTime)m_sqlDR["NewsDate"] < dtMake) bRow = m_sqlDR.Read();
		bool bPress = bRow && (DateTime)m_sqlDR["NewsDate"] == dtMake;
		if (bPress ? !m_bOnday : !m_bOffday) continue;
%>				<tr>
					<td><input type="checkbox" name="chkPress" value="<%= dtMake.ToString("yyyy/MM/dd") %>"<%= bPress ? " checked" : "" %>></td>
					<td><%= dtPress.ToString("yyyy/MM/dd") %>（<%= PELMERIO.Common.GetDayOfWeekName((int)dtPress.DayOfWeek) %>）</td>
					<td><%= bPress ? m_sqlDR["SeriesID"].ToString() : "" %></td>
				</tr>
<%
	}
	m_sqlDR.Close();
%>			</table>
			<input type="button" value="登録" onclick="doEntry()">
		</form>
		<a href="mCalendarMedia.aspx?NID=<%= Server.UrlEncode(m_strNewsID) %>">媒体一覧へ戻る</a>
	</body>
</HTML>
