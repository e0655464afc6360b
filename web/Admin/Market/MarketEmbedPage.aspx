<%@ Page Language="C#" Inherits="MarketEmbedPage, SolteVex.Web" %>
<form runat="server">
<iframe id="MarketEmbed" runat="server" width="100%" height="700" frameborder="0"></iframe>
</form>
