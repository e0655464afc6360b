<%@ Page Language="C#" Inherits="WeiXinAddGroup, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:TextBox ID="txtGroupName" runat="server"/>
<asp:Button runat="server" OnClick="submit_Click"/>
</form>
