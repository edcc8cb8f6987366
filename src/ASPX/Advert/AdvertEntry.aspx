<%@ Page language="c#" Codebehind="AdvertEntry.aspx.cs" AutoEventWireup="false" Inherits="PELMERIO.ASPX.Advert.AdvertEntry" %>
