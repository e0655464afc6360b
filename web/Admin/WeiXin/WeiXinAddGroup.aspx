<%@ Page Language="C#" Inherits="WeiXinAddGroup, SolteVex.Web" %>
<form runat="server">
<asp:TextBox ID="txtGroupName" runat="server"/>
<asp:Button runat="server" OnClick="submit_Click"/>
</form>
