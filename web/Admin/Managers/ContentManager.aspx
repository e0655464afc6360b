<%@ Page Language="C#" Inherits="ContentManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
类别：<asp:DropDownList ID="typeList" runat="server" onchange="ContentSearch()"/>
搜索列：<asp:DropDownList ID="fieldList" runat="server"/>
<input type="text" id="contentName" runat="server" onfocus="if(this.value==this.defaultValue)this.value=''"/>
<input type="button" value="搜索" onclick="ContentSearch()"/>
审核状态：<asp:DropDownList ID="commAuditState" runat="server"/>
<asp:CheckBox ID="isDisplay" runat="server" Text="显示"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Option: 18 });
// The chosen category (with its sub categories, 008 DataListCondition.content) and the text in the chosen
// search column; the column's "type" (ContentManager.FieldCompareType: string, number, date, bool) picks
// the condition's compare type (like, number, date range "from,to", bool).
function ContentSearch() {
    var t = document.getElementById('typeList'), f = document.getElementById('fieldList'), c = document.getElementById('contentName');
    var x = t && t.value != '-1' ? '<Span Name="TypeId" Type="3" Value="' + t.value + '"/>' : '';
    if (f && f.selectedIndex >= 0 && c.value && c.value != c.defaultValue)
        x += '<Span Name="' + f.value + '" Type="' + [2, 3, 4, 5][f.options[f.selectedIndex].getAttribute('type')] + '" Value="' + c.value.replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/"/g, '&quot;') + '"/>';
    DataList.Load('dataList', { Option: 18, Condition: '<Condition>' + x + '</Condition>' });
}</script>
<div id="editFields" runat="server"/>
</form>
