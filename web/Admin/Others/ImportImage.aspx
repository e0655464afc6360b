<%@ Page Language="C#" Inherits="ImportImage, SolteVex.Web" %>
<form runat="server">
类别：<asp:DropDownList ID="imageInPNavi" runat="server"/>
</form>
