<%@ Page Language="C#" Inherits="Admin_BusinessManger_OrderLabelRemark, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
备注：<asp:TextBox ID="backRemark" runat="server"/>
<asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click"/>
</form>
