<%@ Page Language="C#" Inherits="Admin_BusinessManger_DayJyRecord, SolteVex.Web" %>
