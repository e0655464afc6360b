<%@ Page Language="C#" Inherits="AddSecondaryAttribute, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
属性名称：<asp:TextBox ID="txtProperty" runat="server"/>
<asp:Button runat="server" Text="保存" OnClick="Confrim"/>
</form>
