<%@ Page Language="C#" Inherits="AdminCarriageCostView, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:DropDownList ID="carriageWayList" runat="server"/>
<asp:DropDownList ID="companyList" runat="server"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="content" runat="server"/>
</form>
