<%@ Page Language="C#" Inherits="ExpenditureReport1, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="userGroup" runat="server"/>
</form>
