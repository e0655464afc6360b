<%@ Page Language="C#" Inherits="OpenServerCallBack, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js"></script>
<form runat="server">
</form>
