<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.APINaviData, SolteVex.Site" %>
