<%@ Page Language="C#" Inherits="Admin_WeiXin_WeixinChatVideos, SolteVex.Web" %>
<form runat="server">
<div id="page_rowCount" runat="server"/>
<div id="page_totallPage" runat="server"/>
<asp:Repeater ID="videos_repeat" runat="server"><ItemTemplate>
<div><%# Eval("ID") %> <%# Eval("Title") %> <%# Eval("FileName") %></div>
</ItemTemplate></asp:Repeater>
</form>
