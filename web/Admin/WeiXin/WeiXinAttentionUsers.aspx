<%@ Page Language="C#" Inherits="WeiXinAttentionUsers, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
用户组：<asp:DropDownList ID="groupsList" runat="server" onchange="AttentionSearch()"/>
关注时间：<cc:CyteNex_TextBox ID="beginAll" runat="server" onchange="AttentionSearch()"/>
至 <cc:CyteNex_TextBox ID="endAll" runat="server" onchange="AttentionSearch()"/>
<div id="dataList"></div>
</form>
<script type="text/javascript">DataList.Load('dataList');
// The chosen group (-1: 全部) and the follow days from and to (yyyy-MM-dd, the last one whole: the dates are kept as
// yyyy-MM-ddTHH:mm:ss) as the list's condition (008 DataListCondition: [GroupId], [DateTime] range).
function AttentionSearch() {
    var g = document.getElementById('groupsList').value, b = document.getElementById('beginAll').value, e = document.getElementById('endAll').value, d = /^\d{4}-\d{2}-\d{2}$/;
    var x = g != '-1' ? '<Span Name="GroupId" Type="3" Value="' + g + '"/>' : '';
    if (d.test(b) || d.test(e)) x += '<Span Name="DateTime" Type="4" Value="' + (d.test(b) ? b : '') + ',' + (d.test(e) ? e + 'T23:59:59' : '') + '"/>';
    DataList.Load('dataList', { Condition: '<Condition>' + x + '</Condition>' });
}</script>
