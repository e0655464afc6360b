<%@ Page Language="C#" Inherits="ContentManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
类别：<asp:DropDownList ID="typeList" runat="server"/>
搜索列：<asp:DropDownList ID="fieldList" runat="server"/>
<input type="text" id="contentName" runat="server"/>
审核状态：<asp:DropDownList ID="commAuditState" runat="server"/>
<asp:CheckBox ID="isDisplay" runat="server" Text="显示"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Option: 18 });</script>
<div id="editFields" runat="server"/>
</form>
