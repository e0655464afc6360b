<%@ Page Language="C#" Inherits="Admin_Others_UserUploadImage, SolteVex.Web" %>
