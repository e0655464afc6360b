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
// The messages' days from and to (yyyy-MM-dd) as the list's DateTime "from,to", of which 008 DataListBuild.weixin
// makes its date span (the last day whole: the dates are kept as yyyy-MM-ddTHH:mm:ss); a day of another form is left out.
function MessageSearch() {
    var b = document.getElementById('beginAll').value, e = document.getElementById('endAll').value, d = /^\d{4}-\d{2}-\d{2}$/;
    DataList.Load('dataList', { DateTime: (d.test(b) ? b : '') + ',' + (d.test(e) ? e : '') });
}</script>
