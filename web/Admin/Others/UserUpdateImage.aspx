<%@ Page Language="C#" Inherits="Admin_Others_UserUpdateImage, SolteVex.Web" %>
