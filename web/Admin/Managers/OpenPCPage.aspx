<%@ Page Language="C#" Inherits="OpenPCPage, SolteVex.Web" %>
<form runat="server">
<iframe id="OpenPC" runat="server" width="100%" height="700" frameborder="0"></iframe>
</form>
