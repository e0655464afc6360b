<%@ Page Language="C#" Inherits="Admin_Edit_DiscountAdd, SolteVex.Web" %>
<form id="form1" runat="server">
<p>从数量：<asp:TextBox ID="fromquantity" runat="server"/></p>
<p>到数量：<asp:TextBox ID="toquantity" runat="server"/></p>
<p>折扣类型：<asp:DropDownList ID="discounttype" runat="server"/></p>
<p>折扣：<asp:TextBox ID="discount" runat="server"/></p>
<asp:Button ID="confirm" runat="server" Text="确定" OnClick="confirm_Click"/>
</form>
