<%@ Page language="c#" Codebehind="BasisBuildJob.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Basis.BasisBuildJob" %>
<HTML>
	<HEAD>
		<title>台紙作成</title>
		<meta http-equiv="Content-Type" content="text/html; charset=utf-8">
	</HEAD>
	<body>
		<p>台紙作成を依頼しました。</p>
		<a href="BasisListR.aspx?NewsID=<%= Request["NewsID"] %>&MediaID=<%= Request["MediaID"] %>&NewsDate=<%= Request["NewsDate"] %>&SectionID=<%= Request["SectionID"] %>&EditionID=<%= Request["EditionID"] %>">面一覧へ戻る</a>
	</body>
</HTML>
