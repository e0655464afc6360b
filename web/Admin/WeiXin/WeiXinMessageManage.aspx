<%@ Page Language="C#" Inherits="WeiXinMessageManage, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
时间：<cc:CyteNex_TextBox ID="beginAll" runat="server" onchange="MessageSearch()"/>
至 <cc:CyteNex_TextBox ID="endAll" runat="server" onchange="MessageSearch()"/>
<div id="dataList"></div>
</form>
<script type="text/javascript">DataList.Load('dataList');
// The messages' days from and to (yyyy-MM-dd, the last one whole: the dates are kept as yyyy-MM-ddTHH:mm:ss) as the
// list's DateTime, which 008 DataListBuild.weixin adds to its SQL as it comes: only dates of that form are sent.
function MessageSearch() {
    var b = document.getElementById('beginAll').value, e = document.getElementById('endAll').value, d = /^\d{4}-\d{2}-\d{2}$/;
    var t = [d.test(b) ? "[DateTime]>='" + b + "'" : '', d.test(e) ? "[DateTime]<='" + e + "T23:59:59'" : ''];
    DataList.Load('dataList', { DateTime: t.join(t[0] && t[1] ? ' and ' : '') });
}</script>
