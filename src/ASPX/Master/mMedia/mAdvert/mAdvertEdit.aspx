<%@ Page language="c#" Codebehind="mAdvertEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mAdvert.mAdvertEdit" %>
<HTML>
	<HEAD>
		<title>広告位置編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>広告位置編集　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<form name="Form1" method="post" action="mAdvertEdit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="AID" value="<%= m_strAdvertType %>">
			<input type="hidden" name="LID" value="<%= m_strLocateID %>">
			<table>
				<tr><td>種別・ID</td><td><%= m_strAdvertType == PELMERIO.Constants.IDS_ADVERTTYPE_BOTTOM ? "広告面" : "記事中" %>　<%= m_strLocateID %></td></tr>
				<tr><td>位置名</td><td><input type="text" name="txtLocateName" value="<%= m_strLocateName %>"></td></tr>
				<tr><td>外部ID</td><td><input type="text" name="txtExternalID" value="<%= m_strExternalID %>"></td></tr>
				<tr><td>段数</td><td><input type="text" name="txtStages" value="<%= m_nStages %>"></td></tr>
				<tr><td>左</td><td><input type="text" name="txtLeft" value="<%= (m_nLeft / 100.0).ToString("0.00") %>"></td></tr>
				<tr><td>上</td><td><input type="text" name="txtTop" value="<%= (m_nTop / 100.0).ToString("0.00") %>"></td></tr>
				<tr><td>枠上</td><td><input type="text" name="txtFrameTop" value="<%= (m_nFrameTop / 100.0).ToString("0.00") %>"></td></tr>
				<tr><td>枠高さ</td><td><input type="text" name="txtFrameHeight" value="<%= (m_nFrameHeight / 100.0).ToString("0.00") %>"></td></tr>
				<tr><td>ページ</td><td><select name="PageStyle">
					<option value="00"<%= m_strPageStyle == "00" ? " selected" : "" %>>全ページ</option>
					<option value="01"<%= m_strPageStyle == "01" ? " selected" : "" %>>通常ページ</option>
					<option value="02"<%= m_strPageStyle == "02" ? " selected" : "" %>>見開きページ</option>
				</select></td></tr>
			</table>
			<button type="submit" name="ACT" value="ENT">登録</button>
			<button type="submit" name="ACT" value="DEL">削除</button>
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
