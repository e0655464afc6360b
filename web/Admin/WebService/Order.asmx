<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.Order, SolteVex.Site" %>
