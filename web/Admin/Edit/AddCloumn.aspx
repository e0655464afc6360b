<%@ Page Language="C#" Inherits="Edit_AddCloumn, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<asp:DropDownList ID="editType" runat="server"/>
<asp:TextBox ID="field" runat="server"/>
<asp:TextBox ID="label" runat="server"/>
<input type="hidden" id="releValue" runat="server"/>
<asp:DropDownList ID="tableType" runat="server"/>
<asp:Button runat="server" OnClick="confirm_Click"/>
</form>
