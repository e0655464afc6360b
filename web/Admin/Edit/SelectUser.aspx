<%@ Page Language="C#" Inherits="SelectUser, SolteVex.Web" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<form id="form1" runat="server">
<asp:DropDownList ID="searchtype" runat="server"/>
<cc:CyteNex_TextBox ID="beginAll" runat="server"/>
<cc:CyteNex_TextBox ID="endAll" runat="server"/>
</form>
