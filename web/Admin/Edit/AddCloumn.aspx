<%@ Page Language="C#" Inherits="Edit_AddCloumn, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<p>编辑类型：<asp:DropDownList ID="editType" runat="server"/></p>
<p>字段名称：<asp:TextBox ID="field" runat="server"/></p>
<p>显示名称：<asp:TextBox ID="label" runat="server"/></p>
<input type="hidden" id="releValue" runat="server"/>
<p>表类型：<asp:DropDownList ID="tableType" runat="server"/></p>
<asp:Button runat="server" Text="确定" OnClick="confirm_Click"/>
</form>
