<%@ Page Language="C#" Inherits="OrderManger1, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<a id="editChangeColDisplay" runat="server"/>
<asp:DropDownList ID="fieldList" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
</form>
