<%@ Page Language="C#" Inherits="Admin_BusinessManger_UserCzRecord, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
<asp:Label ID="lbMoney" runat="server"/>
<asp:Label ID="lbPay" runat="server"/>
<asp:Label ID="lbbalance" runat="server"/>
</form>
