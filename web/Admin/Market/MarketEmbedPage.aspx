<%@ Page Language="C#" Inherits="MarketEmbedPage, SolteVex.Web" %>
<form runat="server">
<div id="MarketEmbed" runat="server"/>
</form>
