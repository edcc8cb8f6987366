<%@ Page language="c#" Codebehind="AdvertWait.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Advert.AdvertWait" %>
