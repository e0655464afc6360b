<%@ Page Language="C#" Inherits="WeixinChatSImgtext, SolteVex.Web" %>
<form runat="server">
<asp:Repeater ID="imgtext_left" runat="server" OnItemDataBound="imgtext_left_ItemDataBound"><ItemTemplate>
<div><%# Eval("ID") %> <%# Eval("Title") %></div>
<asp:Repeater runat="server"><ItemTemplate><div><%# Eval("ID") %> <%# Eval("Title") %></div></ItemTemplate></asp:Repeater>
</ItemTemplate></asp:Repeater>
<div id="page_rowCount" runat="server"/>
<div id="page_totallPage" runat="server"/>
</form>
