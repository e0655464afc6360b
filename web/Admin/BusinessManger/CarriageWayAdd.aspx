<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageWayAdd, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:TextBox ID="wayName" runat="server"/>
<asp:TextBox ID="wayDescription" runat="server"/>
<asp:Button ID="btnOk" runat="server" OnClick="submit"/>
</form>
