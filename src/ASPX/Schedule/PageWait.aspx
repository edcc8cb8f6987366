<%@ Page language="c#" Codebehind="PageWait.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Schedule.PageWait" %>
