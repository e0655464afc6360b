<%@ Page Language="C#" Inherits="Edit_BaseConfig, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<asp:GridView ID="GridView1" runat="server"/>
<asp:RadioButton ID="RadioButton10" runat="server"/>
<asp:RadioButton ID="RadioButton9" runat="server"/>
<asp:TextBox ID="allemail" runat="server"/>
<div id="allset" runat="server"/>
<asp:CheckBox ID="chk" runat="server"/>
<asp:CheckBox ID="chkSMS" runat="server"/>
<asp:DropDownList ID="choosePage" runat="server"/>
<div id="divContentCheck" runat="server"/>
<div id="ip" runat="server"/>
<asp:CheckBox ID="openContentCheck" runat="server"/>
<div id="simleset" runat="server"/>
<asp:TextBox ID="smsmobile" runat="server"/>
<div id="user" runat="server"/>
<asp:Button runat="server" OnClick="okBtn_Click"/>
</form>
