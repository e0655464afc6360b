<%@ Page Language="C#" Inherits="Admin_Edit_VirtualConfig, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="tbAccount" runat="server"/>
<asp:TextBox ID="tbFixedPrice" runat="server"/>
<asp:TextBox ID="tbScalePrice" runat="server"/>
<asp:DropDownList ID="tbSelctPrice" runat="server"/>
<asp:Button runat="server" OnClick="btOk_Click"/>
</form>
