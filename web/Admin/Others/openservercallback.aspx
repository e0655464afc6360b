<%@ Page Language="C#" Inherits="OpenServerCallBack, SolteVex.Web" %>
<form runat="server">
</form>
