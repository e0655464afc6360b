<%@ Page Language="C#" Inherits="Admin_Edit_DiscountAdd, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:TextBox ID="fromquantity" runat="server"/>
<asp:TextBox ID="toquantity" runat="server"/>
<asp:DropDownList ID="discounttype" runat="server"/>
<asp:TextBox ID="discount" runat="server"/>
<asp:Button ID="confirm" runat="server" OnClick="confirm_Click"/>
</form>
