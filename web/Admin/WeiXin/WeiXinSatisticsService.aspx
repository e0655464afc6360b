<%@ Page Language="C#" Inherits="WeiXinSatisticsService, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
