<%@ Page language="c#" Codebehind="OutputJob.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Output.OutputJob" %>
<HTML>
	<HEAD>
		<title>出力</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<p>出力を依頼しました。</p>
		<a href="OutputListR.aspx?NewsID=<%= Request["NewsID"] %>&MediaID=<%= Request["MediaID"] %>&NewsDate=<%= Request["NewsDate"] %>&SectionID=<%= Request["SectionID"] %>&EditionID=<%= Request["EditionID"] %>">戻る</a>
	</body>
</HTML>
