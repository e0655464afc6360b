<%@ Page Language="C#" Inherits="Admin_BusinessManger_FinanceReportDetail, SolteVex.Web" %>
