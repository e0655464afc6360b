<%@ Page Language="C#" Inherits="Admin_Edit_VirtualConfig, SolteVex.Web" %>
<form runat="server">
优惠类型：<asp:DropDownList ID="tbAccount" runat="server">
<asp:ListItem Value="1">折扣定价</asp:ListItem>
<asp:ListItem Value="2">定额定价</asp:ListItem>
</asp:DropDownList>
<p>固定价：<asp:TextBox ID="tbFixedPrice" runat="server"/></p>
<p>折扣：<asp:TextBox ID="tbScalePrice" runat="server"/></p>
<p>参考价格：<asp:DropDownList ID="tbSelctPrice" runat="server"/></p>
<asp:Button runat="server" Text="提交" OnClick="btOk_Click"/>
</form>
