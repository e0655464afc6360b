<%@ Page Language="C#" Inherits="WeiXinStatisticsRegion, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
省份：<asp:DropDownList ID="fieldsProvinces" runat="server" onchange="RegionSearch()"/>
</form>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');
// The chosen province (0: 全部) as the list's condition (008 DataListCondition: [ProvinceId] of the followers),
// and as its 导出's Cnd (OutToExcel's cnd for list -8, SitePublicFunction.GetUrlConditonPara: Field:value).
function RegionSearch() {
    var p = document.getElementById('fieldsProvinces').value;
    DataList.Load('dataList', { Condition: p != '0' ? '<Condition><Span Name="ProvinceId" Type="3" Value="' + p + '"/></Condition>' : '', Cnd: p != '0' ? 'ProvinceId:' + p : '' });
}</script>
