<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.User, SolteVex.Site" %>
