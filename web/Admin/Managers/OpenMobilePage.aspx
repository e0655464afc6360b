<%@ Page Language="C#" Inherits="_OpenMobilePage, SolteVex.Web" %>
<form runat="server">
<iframe id="OpenMobile" runat="server" width="100%" height="700" frameborder="0"></iframe>
</form>
