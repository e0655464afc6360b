<%@ WebHandler Language="C#" Class="SolteVex.Ajax.Admin.PageAjax.PageAjaxHandler, SolteVex.Ajax" %>
