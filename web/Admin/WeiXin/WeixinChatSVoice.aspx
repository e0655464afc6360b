<%@ Page Language="C#" Inherits="WeixinChatSVoice, SolteVex.Web" %>
<form runat="server">
<div id="page_rowCount" runat="server"/>
<div id="page_totallPage" runat="server"/>
<asp:Repeater ID="voice_repeat" runat="server"><ItemTemplate>
<div><%# Eval("ID") %> <%# Eval("Title") %> <%# Eval("FileName") %></div>
</ItemTemplate></asp:Repeater>
</form>
