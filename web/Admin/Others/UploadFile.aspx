<%@ Page Language="C#" Inherits="UploadFile, SolteVex.Web" %>
