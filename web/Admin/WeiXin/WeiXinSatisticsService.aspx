<%@ Page Language="C#" Inherits="WeiXinSatisticsService, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<!-- The list's sorting (008 WeiXinData.GetStatisticsMessageGM, SitePublicEnum.WXMsgGMSortType: 1 服务客户数, 2 消息发送条数). -->
排序：<select id="rranking" onchange="DataList.Load('dataList', { Rranking: this.value })"><option value="1">服务客户数</option><option value="2">消息发送条数</option></select>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Rranking: document.getElementById('rranking').value });</script>
