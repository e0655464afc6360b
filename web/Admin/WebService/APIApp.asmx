<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.APIApp, SolteVex.Site" %>
