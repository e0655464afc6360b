<%@ Page Language="C#" Inherits="Admin_Others_TrimImages, SolteVex.Web" %>
