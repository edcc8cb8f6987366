<%@ Page language="c#" Codebehind="mCalendar.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mCalendar.mCalendar" %>
<script runat="server">
	// ラジオ・チェックの選択状態
	string Chk(bool b) { return b ? " checked" : ""; }
	string InList(string strList, string strValue) { return Chk(strList != null && strList.IndexOf(strValue) >= 0); }
</script>
<HTML>
	<HEAD>
		<title>発行パターン</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script language="javascript">
		function doSubmit(act)
		{
			var f = document.Form1;
			f.ACT.value = act;
			f.submit();
		}
		</script>
	</HEAD>
	<body>
		<h4><%= m_strNewsName %>　<%: m_strMediaName %></h4>
		<form name="Form1" method="post" action="mCalendar.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="ACT" value="">
			<table border="1" cellspacing="0">
				<tr><th>発行間隔</th><td>
					<input type="radio" name="optPressInterval" value="01"<%= Chk(m_strPressInterval == "01") %>>日刊
					<input type="radio" name="optPressInterval" value="02"<%= Chk(m_strPressInterval == "02") %>>週刊
					<input type="radio" name="optPressInterval" value="03"<%= Chk(m_strPressInterval == "03") %>>月刊
					<input type="radio" name="optPressInterval" value="00"<%= Chk(m_strPressInterval == "00") %>>不定期</td></tr>
				<tr><th>指定</th><td>
					<input type="radio" name="optPattern" value="01"<%= Chk(m_strCalendarType == "01") %>>発行日を指定
					<input type="radio" name="optPattern" value="02"<%= Chk(m_strCalendarType != "01") %>>休刊日を指定</td></tr>
				<tr><th>月</th><td>
					<input type="radio" name="optMonth" value="01"<%= Chk(m_strMonthType != "00") %>>毎月
					<input type="radio" name="optMonth" value="00"<%= Chk(m_strMonthType == "00") %>>指定：
<% for (int i = 1; i <= 12; i++) { string v = i.ToString("00"); %>					<input type="checkbox" name="chkMonth" value="<%= v %>"<%= InList(m_strMonthList, v) %>><%= i %>月
<% } %>				</td></tr>
				<tr><th>週</th><td>
					<input type="radio" name="optWeek" value="01"<%= Chk(m_strWeekType != "00") %>>毎週
					<input type="radio" name="optWeek" value="00"<%= Chk(m_strWeekType == "00") %>>指定：
<% for (int i = 1; i <= 5; i++) { %>					<input type="checkbox" name="chkWeek" value="<%= i %>"<%= InList(m_strWeekList, i.ToString()) %>>第<%= i %>週
<% } %>				</td></tr>
				<tr><th>曜日</th><td>
					<input type="radio" name="optDay" value="01"<%= Chk(m_strDayType != "00") %>>毎日
					<input type="radio" name="optDay" value="00"<%= Chk(m_strDayType == "00") %>>指定：
<% for (int i = 0; i <= 6; i++) { %>					<input type="checkbox" name="chkDay" value="<%= i %>"<%= InList(m_strDayList, i.ToString()) %>><%= PELMERIO.Common.GetDayOfWeekName(i) %>
<% } %>				</td></tr>
			</table>
			<input type="button" value="登録" onclick="doSubmit('ENT')"><br>
			期間 <input type="text" name="BeginDatePicker" size="10"> ～ <input type="text" name="EndDatePicker" size="10">
			開始号数 <input type="text" name="txtSeries" size="6">
			<input type="button" value="カレンダー作成" onclick="doSubmit('MAK')">
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
