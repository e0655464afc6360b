<%@ Page Language="C#" Inherits="EditVirtualAddConent, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="fieldList" runat="server"/>
<asp:DropDownList ID="naviList" runat="server"/>
<asp:DropDownList ID="tdVirtualType" runat="server"/>
<asp:DropDownList ID="typeList" runat="server"/>
</form>
