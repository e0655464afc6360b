<%@ Page Language="C#" Inherits="AddNavigate, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_ReleColumn.ascx" TagPrefix="uc" TagName="Admin_Controls_EIMS_ReleColumn" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<uc:Admin_Controls_EIMS_ReleColumn ID="ReleColumn1" runat="server"/>
<tr id="ReleUserGroup" runat="server"/>
<asp:DropDownList ID="ddlDataType" runat="server"/>
<asp:TextBox ID="detailUrl" runat="server"/>
<asp:TextBox ID="displayOrder" runat="server"/>
<asp:TextBox ID="fileName" runat="server"/>
<asp:CheckBox ID="isManage" runat="server"/>
<asp:CheckBox ID="isShow" runat="server"/>
<asp:CheckBox ID="isShow1" runat="server"/>
<asp:TextBox ID="linkUrl" runat="server"/>
<asp:DropDownList ID="linkUrlWay" runat="server">
<asp:ListItem Value="_self">本窗口</asp:ListItem>
<asp:ListItem Value="_blank">新窗口</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="nDescription" runat="server"/>
<asp:TextBox ID="naviName" runat="server"/>
<asp:DropDownList ID="relDataType" runat="server"/>
<asp:TextBox ID="txtTypeUrls" runat="server"/>
<asp:Button runat="server" OnClick="Confrim"/>
</form>
