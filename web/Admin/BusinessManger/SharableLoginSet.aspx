<%@ Page Language="C#" Inherits="SharableLoginSet, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<asp:TextBox ID="user" runat="server"/>
<asp:TextBox ID="PID" runat="server"/>
<asp:TextBox ID="Key" runat="server"/>
<div id="spUser" runat="server"/>
<div id="spCompany" runat="server"/>
<asp:LinkButton ID="lbSubmit" runat="server" OnClick="lbSubmit_Click"/>
</form>
