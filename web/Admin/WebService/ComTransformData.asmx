<%@ WebService Language="C#" Class="ComTransformData, SolteVex.Web" %>
