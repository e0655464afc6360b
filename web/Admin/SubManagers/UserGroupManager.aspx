<%@ Page Language="C#" Inherits="Admin_SubManagers_UserGroupManager, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<asp:DropDownList ID="fieldsList" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Option: 20 });</script>
</form>
