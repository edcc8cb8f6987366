<%@ Page language="c#" Codebehind="mRegionEdit.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mRegion.mRegionEdit" %>
<HTML>
	<HEAD>
		<title>地域編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>地域編集　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<form name="Form1" method="post" action="mRegionEdit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="RID" value="<%= m_strRegionID %>">
			<table>
				<tr><td>地域ID</td><td><%= m_strRegionID %></td></tr>
				<tr><td>地域名</td><td><input type="text" name="txtRegionName" value="<%= m_strRegionName %>"></td></tr>
				<tr><td>記号</td><td><input type="text" name="txtRegionMark" value="<%= m_strRegionMark %>"></td></tr>
				<tr><td>サブタイトル</td><td><input type="text" name="txtSubTitle" value="<%= m_strSubTitle %>" size="40"></td></tr>
				<tr><td>協力</td><td><input type="text" name="txtCooPerater" value="<%= m_strCooPerater %>" size="40"></td></tr>
				<tr><td>号補正</td><td><input type="text" name="txtSeriesAdjust" value="<%= m_strSeriesAdjust == null || m_strSeriesAdjust == "" ? "0" : m_strSeriesAdjust %>"></td></tr>
				<tr><td>日付補正</td><td><input type="text" name="txtDateAdjust" value="<%= m_strDateAdjust == null || m_strDateAdjust == "" ? "0" : m_strDateAdjust %>"></td></tr>
			</table>
			<button type="submit" name="ACT" value="insert">登録</button>
			<button type="submit" name="ACT" value="update">更新</button>
			<button type="submit" name="ACT" value="delete">削除</button>
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
