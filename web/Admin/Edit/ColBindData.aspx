<%@ Page Language="C#" Inherits="ColBindData, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:DropDownList ID="naviList" runat="server"/>
<select id="selectType" runat="server"/>
<div id="content" runat="server"/>
</form>
