<%@ Page Language="C#" Inherits="SaveImporImage, SolteVex.Web" %>
