<%@ Page Language="C#" Inherits="SecondaryAttribute, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
属性：<asp:DropDownList ID="typeList" runat="server"/>
</form>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { type: AdminQuery('type') });</script>
