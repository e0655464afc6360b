<%@ Page Language="C#" Inherits="SecondaryAttribute, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="typeList" runat="server"/>
</form>
