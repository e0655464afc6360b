<%@ Page Language="C#" Inherits="ExpenditureReport1, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:DropDownList ID="userGroup" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList');</script>
</form>
