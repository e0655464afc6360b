<%@ Page Language="C#" Inherits="StatisticsReport1, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
</form>
