<%@ Page Language="C#" Inherits="WeiXinTDimAttentionUsers, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { NavigateId: -15, Id: AdminQuery('Id'), showLineCheckbox: false });</script>
