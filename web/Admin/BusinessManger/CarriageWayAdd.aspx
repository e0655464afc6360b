<%@ Page Language="C#" Inherits="Admin_BusinessManger_CarriageWayAdd, SolteVex.Web" %>
<form id="form1" runat="server">
<p>运输方式名称：<asp:TextBox ID="wayName" runat="server"/></p>
<p>描述：<asp:TextBox ID="wayDescription" runat="server"/></p>
<asp:Button ID="btnOk" runat="server" Text="添加" OnClick="submit"/>
</form>
