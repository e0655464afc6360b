<%@ Page Language="C#" Inherits="Edit_BaseConfig, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<div id="ip" runat="server"/>
<div id="user" runat="server"/>
<p><asp:CheckBox ID="chk" runat="server" Text="开启审核"/></p>
<p><asp:RadioButton ID="RadioButton9" runat="server" GroupName="email" Text="统一邮箱"/>
<asp:RadioButton ID="RadioButton10" runat="server" GroupName="email" Text="分别设置邮箱"/></p>
<div id="allset" runat="server">邮箱：<asp:TextBox ID="allemail" runat="server"/></div>
<div id="simleset" runat="server"><asp:GridView ID="GridView1" runat="server"/></div>
<p><asp:CheckBox ID="chkSMS" runat="server" Text="开启短信"/>
手机号码：<asp:TextBox ID="smsmobile" runat="server"/></p>
<div id="divContentCheck" runat="server"><asp:CheckBox ID="openContentCheck" runat="server" Text="开启审核浏览页"/>
审核浏览页面：<asp:DropDownList ID="choosePage" runat="server"/></div>
<asp:Button runat="server" Text="保存" OnClick="okBtn_Click"/>
</form>
