<%@ Page Language="C#" Inherits="OrderManger1, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<asp:DropDownList ID="fieldList" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
</form>
