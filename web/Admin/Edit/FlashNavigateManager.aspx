<%@ Page Language="C#" Inherits="Admin_Edit_FlashNavigateManager, SolteVex.Web" %>
