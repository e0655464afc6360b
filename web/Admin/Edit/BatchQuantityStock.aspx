<%@ Page Language="C#" Inherits="BatchQuantityStock, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:DropDownList ID="fieldList" runat="server"/>
<input type="text" id="contentName" runat="server"/>
</form>
