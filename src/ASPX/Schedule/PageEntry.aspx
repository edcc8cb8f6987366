<%@ Page language="c#" Codebehind="PageEntry.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Schedule.PageEntry" %>
