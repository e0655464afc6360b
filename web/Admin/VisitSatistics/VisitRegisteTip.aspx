<%@ Page Language="C#" Inherits="Admin_VisitSatistics_VisitRegisteTip, SolteVex.Web" %>
