<%@ Page Language="C#" Inherits="EditVirtualAddConent, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
添加到类别：<asp:DropDownList ID="tdVirtualType" runat="server"/>
<input type="button" value="添加" onclick="AddProcuts()"/>
<p>栏目：<asp:DropDownList ID="naviList" runat="server" onchange="ProductSearch()"/>
类别：<asp:DropDownList ID="typeList" runat="server" onchange="ProductSearch()"><asp:ListItem Value="-1">请选择类别</asp:ListItem></asp:DropDownList>
搜索列：<asp:DropDownList ID="fieldList" runat="server"/>
<input type="text" id="contentName"/>
<input type="button" value="搜索" onclick="ProductSearch()"/></p>
<div id="dataList"></div>
<script type="text/javascript">
// The products of the related column chosen in naviList (its content list, DataList option content), narrowed by
// the chosen product category (with its sub categories) and the text in the chosen search column.
function ProductSearch() {
    var t = document.getElementById('typeList'), f = document.getElementById('fieldList'), c = document.getElementById('contentName');
    var x = t.value != '-1' ? '<Span Name="TypeId" Type="3" Value="' + t.value + '"/>' : '';
    if (f.value && c.value) x += '<Span Name="' + f.value + '" Type="2" Value="' + c.value.replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/"/g, '&quot;') + '"/>';
    DataList.Load('dataList', { Option: 18, NavigateId: document.getElementById('naviList').value, Condition: '<Condition>' + x + '</Condition>' });
}
ProductSearch();
</script>
</form>
