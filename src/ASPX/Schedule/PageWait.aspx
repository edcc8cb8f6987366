<%@ Page language="c#" Codebehind="ScheduleR.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Schedule.PageWait" %>
