<%@ Page Language="C#" Inherits="Admin_Business_RebateReport, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<input type="hidden" id="hiddrebateType" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
</form>
