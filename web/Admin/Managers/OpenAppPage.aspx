<%@ Page Language="C#" Inherits="Admin_Managers_OpenAppPage, SolteVex.Web" %>
<form runat="server">
<iframe id="OpenApp" runat="server" width="100%" height="700" frameborder="0"></iframe>
</form>
