<%@ Page language="c#" Codebehind="mMedia_edit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mMediaEdit" %>
<HTML>
	<HEAD>
		<title>媒体編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>媒体編集　<%= m_strNewsName %></h3>
		<form name="Form1" method="post" action="mMedia_edit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<table>
				<tr><td>媒体ID</td><td><input type="text" name="txtMediaID" value="<%= m_strMediaID %>" size="4"></td></tr>
				<tr><td>媒体名</td><td><input type="text" name="txtMediaName" value="<%: m_strMediaName %>"></td></tr>
				<tr><td>プレスID</td><td><input type="text" name="txtPressID" value="<%= m_strPressID %>"></td></tr>
				<tr><td>出力コマンド（単面）</td><td><input type="text" name="txtOutPutCommandPlane" value="<%= m_strOutPutCommandPlane %>" size="60"></td></tr>
				<tr><td>出力コマンド（見開き）</td><td><input type="text" name="txtOutPutCommandSpread" value="<%= m_strOutPutCommandSpread %>" size="60"></td></tr>
				<tr><td>出力コマンド（単面カラー）</td><td><input type="text" name="txtOutPutCommandPlaneColor" value="<%= m_strOutPutCommandPlaneColor %>" size="60"></td></tr>
				<tr><td>出力コマンド（見開きカラー）</td><td><input type="text" name="txtOutPutCommandSpreadColor" value="<%= m_strOutPutCommandSpreadColor %>" size="60"></td></tr>
				<tr><td>工程数</td><td><input type="text" name="txtProcessCount" value="<%= m_strProcessCount %>"></td></tr>
				<tr><td>用紙高さ</td><td><input type="text" name="txtPaperHeight" value="<%= m_strPaperHeight %>"></td></tr>
				<tr><td>用紙幅</td><td><input type="text" name="txtPaperWidth" value="<%= m_strPaperWidth %>"></td></tr>
				<tr><td>用紙幅（見開き）</td><td><input type="text" name="txtPaperWidthSpread" value="<%= m_strPaperWidthSpread %>"></td></tr>
				<tr><td>上マージン</td><td><input type="text" name="txtMarginTop" value="<%= m_strMarginTop %>"></td></tr>
				<tr><td>左マージン</td><td><input type="text" name="txtMarginLeft" value="<%= m_strMarginLeft %>"></td></tr>
				<tr><td>左マージン（見開き）</td><td><input type="text" name="txtMarginLeftSpread" value="<%= m_strMarginLeftSpread %>"></td></tr>
				<tr><td>下マージン</td><td><input type="text" name="txtMarginBottom" value="<%= m_strMarginBottom %>"></td></tr>
				<tr><td>右マージン</td><td><input type="text" name="txtMarginRight" value="<%= m_strMarginRight %>"></td></tr>
				<tr><td>右マージン（見開き）</td><td><input type="text" name="txtMarginRightSpread" value="<%= m_strMarginRightSpread %>"></td></tr>
				<tr><td>段間</td><td><input type="text" name="txtStageSpacing" value="<%= m_strStageSpacing %>"></td></tr>
				<tr><td>段数</td><td><input type="text" name="txtStageCount" value="<%= m_strStageCount %>"></td></tr>
				<tr><td>切替面名</td><td><input type="text" name="txtSwitchGenreList" value="<%= m_strSwitchGenreList %>" size="40"></td></tr>
			</table>
			<button type="submit" name="ACT" value="insert">登録</button>
			<button type="submit" name="ACT" value="update">更新</button>
			<button type="submit" name="ACT" value="delete">削除</button>
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
