<%@ Page Language="C#" Inherits="WeixinChatSImages, SolteVex.Web" %>
<form runat="server">
<asp:Repeater ID="img_repeat" runat="server"/>
<div id="page_rowCount" runat="server"/>
<div id="page_totallPage" runat="server"/>
</form>
