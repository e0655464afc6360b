<%@ Page Language="C#" Inherits="Admin_Edit_GroupLevelSet, SolteVex.Web" %>
<form runat="server">
<div id="liUGroupId" runat="server"><asp:CheckBox ID="checkBackUGroupId" runat="server" Text="绑定管理员账号："/>
<asp:TextBox ID="textBackUGroupId" runat="server"/></div>
<div id="liIntegral" runat="server"><asp:CheckBox ID="checkIntegral" runat="server" Text="积分："/>
<asp:TextBox ID="textIntegral" runat="server"/></div>
<div id="liShopingMoney" runat="server"><asp:CheckBox ID="checkShopingMoney" runat="server" Text="消费金额："/>
<asp:TextBox ID="textShopingMoney" runat="server"/></div>
<asp:Button runat="server" Text="保存" OnClick="submit"/>
</form>
