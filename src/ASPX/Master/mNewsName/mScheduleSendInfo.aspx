<%@ Page language="c#" Codebehind="mScheduleSendInfo.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Master.mNewsName.mScheduleSendInfo" %>
<HTML>
	<HEAD>
		<title>予定送信</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<form name="Form1" method="post" action="mScheduleSendInfo.aspx">
			<input type="hidden" name="ACT" value="ENT">
			<input type="hidden" name="NID" value="<%= m_strNewsID %>">
			<table>
				<tr><td>予定キュー</td><td><input type="text" name="txtFileQue" size="50" value="<%= Server.HtmlEncode(m_strFileQue) %>"></td></tr>
				<tr><td>送信キュー</td><td><input type="text" name="txtQuePath" size="50" value="<%= Server.HtmlEncode(m_strQuePath) %>"></td></tr>
				<tr><td>送信ファイル名</td><td><input type="text" name="txtFileName" size="50" value="<%= Server.HtmlEncode(m_strFileName) %>"></td></tr>
				<tr><td>FTPサーバー</td><td><input type="text" name="txtFTPServer" size="50" value="<%= Server.HtmlEncode(m_strFTPServer) %>"></td></tr>
				<tr><td>ユーザーID</td><td><input type="text" name="txtUserID" size="50" value="<%= Server.HtmlEncode(m_strUserID) %>"></td></tr>
				<tr><td>パスワード</td><td><input type="text" name="txtPassword" size="50" value="<%= Server.HtmlEncode(m_strPassword) %>"></td></tr>
				<tr><td>サブフォルダ</td><td><input type="text" name="txtSubFolder" size="50" value="<%= Server.HtmlEncode(m_strSubFolder) %>"></td></tr>
				<tr><th colspan="2">出力装置1</th></tr>
				<tr><td>装置名</td><td><input type="text" name="txtDeviceName1" size="50" value="<%= Server.HtmlEncode(m_strDeviceName1) %>"></td></tr>
				<tr><td>送信キュー</td><td><input type="text" name="txtPSSendQueue1" size="50" value="<%= Server.HtmlEncode(m_strPSSendQueue1) %>"></td></tr>
				<tr><td>FTPサーバー</td><td><input type="text" name="txtPSServer1" size="50" value="<%= Server.HtmlEncode(m_strPSServer1) %>"></td></tr>
				<tr><td>ユーザーID</td><td><input type="text" name="txtPSUserID1" size="50" value="<%= Server.HtmlEncode(m_strPSUserID1) %>"></td></tr>
				<tr><td>パスワード</td><td><input type="text" name="txtPSPassword1" size="50" value="<%= Server.HtmlEncode(m_strPSPassword1) %>"></td></tr>
				<tr><td>カラー</td><td><input type="text" name="txtSubFolderColor1" size="50" value="<%= Server.HtmlEncode(m_strSubFolderColor1) %>"></td></tr>
				<tr><td>モノクロ</td><td><input type="text" name="txtSubFolderMono1" size="50" value="<%= Server.HtmlEncode(m_strSubFolderMono1) %>"></td></tr>
				<tr><td>特色</td><td><input type="text" name="txtSubFolderSpot1" size="50" value="<%= Server.HtmlEncode(m_strSubFolderSpot1) %>"></td></tr>
				<tr><th colspan="2">出力装置2</th></tr>
				<tr><td>装置名</td><td><input type="text" name="txtDeviceName2" size="50" value="<%= Server.HtmlEncode(m_strDeviceName2) %>"></td></tr>
				<tr><td>送信キュー</td><td><input type="text" name="txtPSSendQueue2" size="50" value="<%= Server.HtmlEncode(m_strPSSendQueue2) %>"></td></tr>
				<tr><td>FTPサーバー</td><td><input type="text" name="txtPSServer2" size="50" value="<%= Server.HtmlEncode(m_strPSServer2) %>"></td></tr>
				<tr><td>ユーザーID</td><td><input type="text" name="txtPSUserID2" size="50" value="<%= Server.HtmlEncode(m_strPSUserID2) %>"></td></tr>
				<tr><td>パスワード</td><td><input type="text" name="txtPSPassword2" size="50" value="<%= Server.HtmlEncode(m_strPSPassword2) %>"></td></tr>
				<tr><td>カラー</td><td><input type="text" name="txtSubFolderColor2" size="50" value="<%= Server.HtmlEncode(m_strSubFolderColor2) %>"></td></tr>
				<tr><td>モノクロ</td><td><input type="text" name="txtSubFolderMono2" size="50" value="<%= Server.HtmlEncode(m_strSubFolderMono2) %>"></td></tr>
				<tr><td>特色</td><td><input type="text" name="txtSubFolderSpot2" size="50" value="<%= Server.HtmlEncode(m_strSubFolderSpot2) %>"></td></tr>
			</table>
			<input type="submit" value="保存"> <input type="button" value="閉じる" onclick="window.close()">
		</form>
	</body>
</HTML>
