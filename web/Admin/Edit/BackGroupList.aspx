<%@ Page Language="C#" Inherits="Admin_BackGroupList, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<div id="dataList"></div>
</form>
<script type="text/javascript">DataList.Load('dataList', { Option: 69 });</script>
