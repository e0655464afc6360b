<%@ Page Language="C#" Inherits="ImportImage, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="imageInPNavi" runat="server"/>
</form>
