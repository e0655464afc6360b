<%@ Page Language="C#" Inherits="PowerManager, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="fieldsList" runat="server"/>
</form>
