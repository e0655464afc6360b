<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.APITorneniaUpdate, SolteVex.Site" %>
