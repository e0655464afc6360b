<%@ Page Language="C#" Inherits="Admin_Edit_BackUserDetail, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="eimsId" runat="server"/>
<asp:TextBox ID="userActived" runat="server"/>
<asp:TextBox ID="userAddress" runat="server"/>
<asp:TextBox ID="userEmail" runat="server"/>
<asp:TextBox ID="userFax" runat="server"/>
<asp:TextBox ID="userIdentity" runat="server"/>
<asp:TextBox ID="userMobile" runat="server"/>
<asp:TextBox ID="userName" runat="server"/>
<asp:TextBox ID="userParentId" runat="server"/>
<asp:TextBox ID="userPostcode" runat="server"/>
<asp:TextBox ID="userSex" runat="server"/>
<asp:TextBox ID="userTelephone" runat="server"/>
</form>
