<%@ WebHandler Language="C#" Class="SolteVex.Ajax.ASHX.ActionHandler, SolteVex.Ajax" %>
