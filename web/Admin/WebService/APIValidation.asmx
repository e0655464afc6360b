<%@ WebService Language="C#" Class="SolteVex.Site.Business.API.APIValidation, SolteVex.Site" %>
