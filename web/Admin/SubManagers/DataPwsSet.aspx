<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.Admin_DataPwsSet, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<uc:MenuNav ID="menu1" runat="server"/>
<p>验证方式：<asp:DropDownList ID="checkType" runat="server"/>
<a href="javascript:void(0)" onclick="SendCodeData('checkType', 'checktip')"><span id="checktip" runat="server">点击获取安全校验码</span></a></p>
<p>验证码：<asp:TextBox ID="reciveCode" runat="server"/></p>
<p>新密码：<asp:TextBox ID="newpws" runat="server" TextMode="Password"/></p>
<p>确认新密码：<asp:TextBox ID="renewpws" runat="server" TextMode="Password"/></p>
<asp:Button ID="checkBtn" runat="server" Text="确定" OnClick="checkBtn_Click"/>
</form>
