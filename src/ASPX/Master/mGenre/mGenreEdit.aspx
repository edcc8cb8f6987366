<%@ Page language="c#" Codebehind="mGenreEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mGenre.mGenreEdit" %>
<HTML>
	<HEAD>
		<title>面名編集</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<h3>面名編集　<%= m_strNewsName %>　<%: m_strMediaName %></h3>
		<form name="Form1" method="post" action="mGenreEdit.aspx">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<input type="hidden" name="MID" value="<%= m_strMediaID %>">
			<input type="hidden" name="GID" value="<%= m_strGenreID %>">
			<table>
				<tr><td>面名ID</td><td><input type="text" name="txtGenreID" value="<%= m_strGenreID %>" size="4"></td></tr>
				<tr><td>面名</td><td><input type="text" name="txtGenreName" value="<%= m_strGenreName %>"></td></tr>
				<tr><td>正式名</td><td><input type="text" name="txtGenreFullName" value="<%= m_strGenreFullName %>" size="40"></td></tr>
				<tr><td>台紙（右）</td><td><input type="text" name="txtBasisPathRight" value="<%= m_strBasisPathRight %>" size="60"></td></tr>
				<tr><td>台紙（左）</td><td><input type="text" name="txtBasisPathLeft" value="<%= m_strBasisPathLeft %>" size="60"></td></tr>
				<tr><td>台紙（見開きA）</td><td><input type="text" name="txtBasisPathSpreadA" value="<%= m_strBasisPathSpreadA %>" size="60"></td></tr>
				<tr><td>台紙（見開きB）</td><td><input type="text" name="txtBasisPathSpreadB" value="<%= m_strBasisPathSpreadB %>" size="60"></td></tr>
				<tr><td>台紙（見開きC）</td><td><input type="text" name="txtBasisPathSpreadC" value="<%= m_strBasisPathSpreadC %>" size="60"></td></tr>
				<tr><td>台紙（先頭）</td><td><input type="text" name="txtBasisPathHead" value="<%= m_strBasisPathHead %>" size="60"></td></tr>
				<tr><td>台紙（最終）</td><td><input type="text" name="txtBasisPathTail" value="<%= m_strBasisPathTail %>" size="60"></td></tr>
				<tr><td>ノンブル（右）</td><td><input type="text" name="txtNombrePathRight" value="<%= m_strNombrePathRight %>" size="60"></td></tr>
				<tr><td>ノンブル（左）</td><td><input type="text" name="txtNombrePathLeft" value="<%= m_strNombrePathLeft %>" size="60"></td></tr>
				<tr><td>ノンブル（見開き）</td><td><input type="text" name="txtNombrePathSpread" value="<%= m_strNombrePathSpread %>" size="60"></td></tr>
				<tr><td>ノンブル（先頭）</td><td><input type="text" name="txtNombrePathHead" value="<%= m_strNombrePathHead %>" size="60"></td></tr>
				<tr><td>ノンブル（最終）</td><td><input type="text" name="txtNombrePathTail" value="<%= m_strNombrePathTail %>" size="60"></td></tr>
			</table>
			<button type="submit" name="ACT" value="insert">登録</button>
			<button type="submit" name="ACT" value="update">更新</button>
			<button type="submit" name="ACT" value="delete">削除</button>
			<input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
