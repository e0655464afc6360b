<%@ Page Language="C#" Inherits="OrderManger1, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
<asp:DropDownList ID="fieldList" runat="server"/>
</form>
