<%@ Page Language="C#" Inherits="AddNavigate, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_ReleColumn.ascx" TagPrefix="uc" TagName="Admin_Controls_EIMS_ReleColumn" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p>栏目名称：<asp:TextBox ID="naviName" runat="server"/></p>
<p>数据类型：<asp:DropDownList ID="ddlDataType" runat="server"/></p>
<p>关连类型：<asp:DropDownList ID="relDataType" runat="server"/></p>
<p>外链：<asp:TextBox ID="linkUrl" runat="server"/>
打开方式：<asp:DropDownList ID="linkUrlWay" runat="server">
<asp:ListItem Value="_self">本窗口</asp:ListItem>
<asp:ListItem Value="_blank">新窗口</asp:ListItem>
</asp:DropDownList></p>
<p>详细页地址：<asp:TextBox ID="detailUrl" runat="server"/></p>
<p>静态目录：<asp:TextBox ID="fileName" runat="server"/></p>
<p>排序：<asp:TextBox ID="displayOrder" runat="server"/></p>
<p><asp:CheckBox ID="isShow" runat="server" Text="显示"/>
<asp:CheckBox ID="isShow1" runat="server" Text="前台显示"/>
<asp:CheckBox ID="isManage" runat="server" Text="管理导航"/></p>
<p>说明：<asp:TextBox ID="nDescription" runat="server"/></p>
<p>自定义关键词：<asp:TextBox ID="txtTypeUrls" runat="server"/></p>
<table><tr id="ReleUserGroup" runat="server"><td>上传组：</td><td><uc:Admin_Controls_EIMS_ReleColumn ID="ReleColumn1" runat="server"/></td></tr></table>
<p><asp:Button runat="server" Text="确定" OnClick="Confrim"/></p>
</form>
