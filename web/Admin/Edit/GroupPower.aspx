<%@ Page Language="C#" Inherits="Edit_GroupPower, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js"></script>
<form runat="server">
<asp:TextBox ID="powerName" runat="server"/>
<asp:TextBox ID="powerdesc" runat="server"/>
</form>
