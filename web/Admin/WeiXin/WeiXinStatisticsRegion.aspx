<%@ Page Language="C#" Inherits="WeiXinStatisticsRegion, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
省份：<asp:DropDownList ID="fieldsProvinces" runat="server"/>
</form>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
