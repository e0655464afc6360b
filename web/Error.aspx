<%@ Page Language="C#" Inherits="SolteVex.Web.UI.WebControls.Error, SolteVex.Web.UI.WebControls" %>
<form runat="server">
<asp:Label ID="ErrorDescription" runat="server"/>
<asp:Label ID="labErrorSource" runat="server"/>
</form>
