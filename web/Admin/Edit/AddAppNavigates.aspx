<%@ Page Language="C#" Inherits="AddAppNavigates, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:DropDownList ID="ddlPCNavigates" runat="server"/>
<asp:CheckBox ID="isInvokeLink" runat="server"/>
<asp:CheckBox ID="isManage" runat="server"/>
<asp:CheckBox ID="isShow" runat="server"/>
<asp:TextBox ID="linkUrl" runat="server"/>
<asp:TextBox ID="nDescription" runat="server"/>
<asp:TextBox ID="naviName" runat="server"/>
<asp:Button runat="server" OnClick="Confrim"/>
</form>
