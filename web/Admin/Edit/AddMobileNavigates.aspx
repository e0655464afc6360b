<%@ Page Language="C#" Inherits="_AddMobileNavigates, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_ReleColumn.ascx" TagPrefix="uc" TagName="Admin_Controls_EIMS_ReleColumn" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<p>PC栏目：<asp:DropDownList ID="ddlPCNavigates" runat="server"/></p>
<p>栏目名称：<asp:TextBox ID="naviName" runat="server"/></p>
<p>说明：<asp:TextBox ID="nDescription" runat="server"/></p>
<p>排序：<asp:TextBox ID="displayOrder" runat="server"/></p>
<p><asp:CheckBox ID="isShow" runat="server" Text="显示"/>
<asp:CheckBox ID="isShow1" runat="server" Text="前台显示"/>
<asp:CheckBox ID="isManage" runat="server" Text="管理导航"/></p>
<p>外链：<asp:TextBox ID="linkUrl" runat="server"/>
打开方式：<asp:DropDownList ID="linkUrlWay" runat="server">
<asp:ListItem Value="_self">本窗口</asp:ListItem>
<asp:ListItem Value="_blank">新窗口</asp:ListItem>
</asp:DropDownList></p>
<table><tr id="ReleUserGroup" runat="server"><td>上传组：</td><td><uc:Admin_Controls_EIMS_ReleColumn ID="ReleColumn1" runat="server"/></td></tr></table>
<p><asp:Button ID="confirm" runat="server" Text="确定" OnClick="Confrim"/></p>
</form>
