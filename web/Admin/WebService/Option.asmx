<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.Option, SolteVex.Site" %>
