<%@ Page Language="C#" Inherits="AddBackPowerGroup, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server">
<p><span id="titleOption" runat="server">创建</span>权限组 <span id="companyName" runat="server"/></p>
<p>权限组名称：<input type="text" id="groupName" runat="server"/></p>
<p>权限组描述：<textarea id="textMarket" runat="server"></textarea></p>
<asp:Button runat="server" Text="保存" OnClick="btnCommit_Click"/>
<asp:Button ID="btnCancel" runat="server" Text="取消" OnClientClick="window.parent.JqueryDialog.Close();return false;"/>
</div>
</form>
