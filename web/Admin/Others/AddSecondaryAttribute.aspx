<%@ Page Language="C#" Inherits="AddSecondaryAttribute, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:TextBox ID="txtProperty" runat="server"/>
<asp:Button runat="server" OnClick="Confrim"/>
</form>
