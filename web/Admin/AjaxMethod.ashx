<%@ WebHandler Language="C#" Class="EIMS3_AjaxHandler, SolteVex.Web" %>
