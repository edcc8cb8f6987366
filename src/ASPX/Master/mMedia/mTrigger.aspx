<%@ Page language="c#" Codebehind="mTrigger.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mMedia.mTrigger" %>
<HTML>
	<HEAD>
		<title>ノンブル・ガイドラインパス</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>ノンブル・ガイドラインパス</h3>
		<form name="Form1" method="post" action="mTrigger.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="ACT" value="ENT">
			<table>
				<tr><td>ノンブル（右）</td><td><input type="text" name="txtNombrePathRight" value="<%= m_strNombrePathRight %>" size="60"></td></tr>
				<tr><td>ノンブル（左）</td><td><input type="text" name="txtNombrePathLeft" value="<%= m_strNombrePathLeft %>" size="60"></td></tr>
				<tr><td>ノンブル（見開き）</td><td><input type="text" name="txtNombrePathSpread" value="<%= m_strNombrePathSpread %>" size="60"></td></tr>
				<tr><td>ノンブル（先頭）</td><td><input type="text" name="txtNombrePathHead" value="<%= m_strNombrePathHead %>" size="60"></td></tr>
				<tr><td>ノンブル（最終）</td><td><input type="text" name="txtNombrePathTail" value="<%= m_strNombrePathTail %>" size="60"></td></tr>
				<tr><td>ガイドライン</td><td><input type="text" name="txtGuidelinePath" value="<%= m_strGuidelinePath %>" size="60"></td></tr>
			</table>
			<input type="submit" value="登録">
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
