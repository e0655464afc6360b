<%@ Page Language="C#" Inherits="OrderManger1, SolteVex.Web" %>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
<asp:DropDownList ID="fieldList" runat="server"/>
</form>
