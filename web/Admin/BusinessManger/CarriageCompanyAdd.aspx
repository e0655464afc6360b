<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageCompanyAdd, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="address" runat="server"/>
<asp:Button ID="btnOk" runat="server" OnClick="btnOk_Click"/>
<asp:TextBox ID="carriageMen" runat="server"/>
<asp:DropDownList ID="carriageWay" runat="server"/>
<asp:TextBox ID="description" runat="server"/>
<asp:TextBox ID="email" runat="server"/>
<asp:TextBox ID="foundUrl" runat="server"/>
<asp:TextBox ID="foundtele" runat="server"/>
<asp:TextBox ID="name" runat="server"/>
<asp:TextBox ID="telephone" runat="server"/>
<asp:TextBox ID="url" runat="server"/>
</form>
