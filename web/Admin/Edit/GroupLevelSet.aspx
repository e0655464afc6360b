<%@ Page Language="C#" Inherits="Admin_Edit_GroupLevelSet, SolteVex.Web" %>
<form runat="server">
<asp:CheckBox ID="checkBackUGroupId" runat="server"/>
<asp:CheckBox ID="checkIntegral" runat="server"/>
<asp:CheckBox ID="checkShopingMoney" runat="server"/>
<div id="liIntegral" runat="server"/>
<div id="liShopingMoney" runat="server"/>
<div id="liUGroupId" runat="server"/>
<asp:TextBox ID="textBackUGroupId" runat="server"/>
<asp:TextBox ID="textIntegral" runat="server"/>
<asp:TextBox ID="textShopingMoney" runat="server"/>
<asp:Button runat="server" OnClick="submit"/>
</form>
