<%@ Page Language="C#" Inherits="Admin_VisitSatistics_VisitRegistered, SolteVex.Web" %>
