<%@ Page Language="C#" Inherits="WeiXinAddGroup, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
会员组名称：<asp:TextBox ID="txtGroupName" runat="server"/>
<asp:Button runat="server" Text="确定" OnClick="submit_Click"/>
</form>
