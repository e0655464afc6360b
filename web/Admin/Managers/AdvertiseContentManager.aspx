<%@ Page Language="C#" Inherits="AdvertiseContentManager, SolteVex.Web" %>
<form runat="server">
<asp:Repeater ID="adList" runat="server"><ItemTemplate>
<div><%# Eval("href") %> <%# Eval("title") %> <%# Eval("size") %> <%# Eval("src") %></div>
</ItemTemplate></asp:Repeater>
</form>
