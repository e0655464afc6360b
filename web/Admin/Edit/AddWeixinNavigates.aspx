<%@ Page Language="C#" Inherits="AddWeixinNavigates, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<p>PC栏目：<asp:DropDownList ID="ddlPCNavigates" runat="server"/></p>
<p>栏目名称：<asp:TextBox ID="naviName" runat="server"/></p>
<p>说明：<asp:TextBox ID="nDescription" runat="server"/></p>
<p>排序：<asp:TextBox ID="displayOrder" runat="server"/></p>
<p><asp:CheckBox ID="isShow" runat="server" Text="显示"/>
<asp:CheckBox ID="isManage" runat="server" Text="管理导航"/></p>
<p><asp:CheckBox ID="isInvokeLink" runat="server" Text="调用外链"/> 外链：<asp:TextBox ID="linkUrl" runat="server"/></p>
<p><asp:Button ID="confirm" runat="server" Text="确定" OnClick="Confrim"/></p>
</form>
