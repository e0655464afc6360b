<%@ Page Language="C#" Inherits="AdminCarriageCompanyList, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Option: 28, EnablePaging: false });</script>
<div id="content" runat="server"/>
</form>
