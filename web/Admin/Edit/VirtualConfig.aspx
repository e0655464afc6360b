<%@ Page Language="C#" Inherits="Admin_Edit_VirtualConfig, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="tbAccount" runat="server">
<asp:ListItem Value="1">折扣定价</asp:ListItem>
<asp:ListItem Value="2">定额定价</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="tbFixedPrice" runat="server"/>
<asp:TextBox ID="tbScalePrice" runat="server"/>
<asp:DropDownList ID="tbSelctPrice" runat="server"/>
<asp:Button runat="server" OnClick="btOk_Click"/>
</form>
