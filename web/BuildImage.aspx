<%@ Page Language="C#" Inherits="SolteVex.Web.UI.WebControls.BuildImage, SolteVex.Web.UI.WebControls" %>
<form runat="server">
</form>
