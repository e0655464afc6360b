<%@ Page Language="C#" Inherits="WeixinChatSImages, SolteVex.Web" %>
<form runat="server">
<asp:Repeater ID="img_repeat" runat="server"><ItemTemplate>
<div><%# Eval("ID") %> <%# Eval("Title") %> <%# Eval("FileName") %></div>
</ItemTemplate></asp:Repeater>
<div id="page_rowCount" runat="server"/>
<div id="page_totallPage" runat="server"/>
</form>
