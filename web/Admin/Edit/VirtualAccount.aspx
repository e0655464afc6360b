<%@ Page Language="C#" Inherits="Admin_Edit_VirtualAccount, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:Repeater ID="dataRepter" runat="server"><ItemTemplate>
<div><%# Eval("LineNo") %> <%# Eval("TypeName") %> <%# Eval("Name") %> <%# Eval("ActualPrice") %> <%# Eval("Memo") %></div>
</ItemTemplate></asp:Repeater>
</form>
