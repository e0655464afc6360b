<%@ Page Language="C#" Inherits="Edit_GroupPower, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:TextBox ID="powerName" runat="server"/>
<asp:TextBox ID="powerdesc" runat="server"/>
<div id="powerLists" runat="server"/>
</form>
