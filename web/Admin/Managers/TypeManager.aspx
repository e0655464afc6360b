<%@ Page Language="C#" Inherits="TypeManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
图片目录：<asp:DropDownList ID="titleTypeList" runat="server"/>
<input type="text" id="typeName" runat="server"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Option: 17, EnablePaging: false });</script>
<div id="editFields" runat="server"/>
<div id="content" runat="server"/>
</form>
