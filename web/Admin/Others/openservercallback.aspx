<%@ Page Language="C#" Inherits="OpenServerCallBack, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
</form>
