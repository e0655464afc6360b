<%@ Page Language="C#" Inherits="WeixinChatSImgtext, SolteVex.Web" %>
<form runat="server">
<asp:Repeater ID="imgtext_left" runat="server" OnItemDataBound="imgtext_left_ItemDataBound"/>
<div id="page_rowCount" runat="server"/>
<div id="page_totallPage" runat="server"/>
</form>
