<%@ Page language="c#" Codebehind="mEdibatch.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mNewsName.mEdibatch" %>
<HTML>
	<HEAD>
		<title>バッチ</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mEdibatch.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<table>
				<tr><td>バッチキュー</td><td><input type="text" name="txtQuePath" size="60" value="<%= Server.HtmlEncode(m_strBatchQuePath) %>"></td></tr>
				<tr><td>コマンドライン</td><td><input type="text" name="txtCommandLine" size="60" value="<%= Server.HtmlEncode(m_strCommandLine) %>"></td></tr>
				<tr><td>ドキュメントグループ作成</td><td><input type="text" name="txtCreateDocG" size="60" value="<%= Server.HtmlEncode(m_strCreateDocCom) %>"></td></tr>
				<tr><td>ドキュメント複写</td><td><input type="text" name="txtCopyDoc" size="60" value="<%= Server.HtmlEncode(m_strCopyDocCom) %>"></td></tr>
				<tr><td>ニュース名変更</td><td><input type="text" name="txtRenameNews" size="60" value="<%= Server.HtmlEncode(m_strRenameNewsCom) %>"></td></tr>
				<tr><td>マージントリガー読込</td><td><input type="text" name="txtLoadMarginTrg" size="60" value="<%= Server.HtmlEncode(m_strLoadMarginTrgCom) %>"></td></tr>
				<tr><td>ガイドライントリガー読込</td><td><input type="text" name="txtLoadGuideTrg" size="60" value="<%= Server.HtmlEncode(m_strLoadGuideTrgCom) %>"></td></tr>
				<tr><td>台紙作成バッチ</td><td><input type="text" name="txtCreateBasisBat" size="60" value="<%= Server.HtmlEncode(m_strCreateBasisBat) %>"></td></tr>
				<tr><td>出力バッチ</td><td><input type="text" name="txtOutputBat" size="60" value="<%= Server.HtmlEncode(m_strOutputBat) %>"></td></tr>
			</table>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
