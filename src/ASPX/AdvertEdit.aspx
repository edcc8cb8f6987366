<%@ Page language="c#" Codebehind="AdvertEdit.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.AdvertEdit" %>
<% string qBack = "NID=" + Server.UrlEncode(m_strNewsID) + "&MID=" + Server.UrlEncode(m_strMediaID) + "&RID=" + Server.UrlEncode(m_strRegionID)
	+ "&DTP=" + Server.UrlEncode(m_strDateType) + "&DTB=" + Server.UrlEncode(m_strDateBegin) + "&DTE=" + Server.UrlEncode(m_strDateEnd)
	+ "&NDT=" + Server.UrlEncode(m_strNewsDate) + "&SID=" + Server.UrlEncode(m_strSectionID) + "&EID=" + Server.UrlEncode(m_strEditionID);
   string q = qBack + "&PID=" + Server.UrlEncode(m_strPageID); %>
<HTML>
	<HEAD>
		<title>広告入力</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
		<script type="text/javascript">
		// 子フレームや AdvertEntry から呼ばれても、この画面の場所から URL を作る
		var base = location.pathname.replace(/[^\/]*$/, "");
		// 下段広告 (RU) と記事中広告 (RL) を UD と LD にして AdvertEntry へ送る
		function Save() {
			var ru = frames["RU"], rl = frames["RL"];
			var url = base + "Advert/AdvertEntry.aspx?<%= q %>&STL=" + encodeURIComponent(ru.document.Form1.STL.value)
				+ "&GID=" + encodeURIComponent(ru.document.Form1.GID.value) + "&UD=" + encodeURIComponent(ru.GetUD());
			var ld = rl.GetLD();
			for (var i = 0; i < ld.length; i++) url += "&LD=" + encodeURIComponent(ld[i]);
			window.open(url, "AdvertEntry", "width=420,height=200");
		}
		// 面一覧へ戻る（bUnlock のときは面のロックを外す）
		function OnBack(bUnlock) {
			if (bUnlock) window.open(base + "Advert/AdvertWait.aspx?ACT=CLOSE&<%= q %>", "AdvertWait", "width=420,height=200");
			location.href = base + "AdvertFind.aspx?<%= qBack %>";
		}
		</script>
	</HEAD>
	<frameset cols="240,*">
		<frame name="L" src="Advert/AdvertEditL.aspx?<%= q %>&ACT=<%= Server.UrlEncode(m_strAction) %>">
		<frameset rows="50%,*">
			<frame name="RU" src="Advert/AdvertEditRU.aspx?<%= q %>">
			<frame name="RL" src="Advert/AdvertEditRL.aspx?<%= q %>">
		</frameset>
	</frameset>
</HTML>
