<%@ Page Language="C#" Inherits="SelectContent, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="fieldList" runat="server"/>
<asp:DropDownList ID="naviList" runat="server"/>
<asp:DropDownList ID="typeList" runat="server"/>
</form>
