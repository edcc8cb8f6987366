<%@ Page language="c#" Codebehind="AdvertEntryEx.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Advert.AdvertEntryEx" %>
