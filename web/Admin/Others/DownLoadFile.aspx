<%@ Page Language="C#" Inherits="Admin_Others_DownLoadFile, SolteVex.Web" %>
