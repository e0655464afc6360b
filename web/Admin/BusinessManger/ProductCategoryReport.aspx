<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.ProductCategoryReport1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head id="Head1" runat="server"></head>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:DropDownList ID="deviceType" runat="server" onchange="LoadByDevice()"><asp:ListItem Value="1">PC</asp:ListItem><asp:ListItem Value="2">手机</asp:ListItem><asp:ListItem Value="3">微信</asp:ListItem><asp:ListItem Value="4">APP</asp:ListItem></asp:DropDownList>
<asp:DropDownList ID="productType" runat="server"/>
<cc:CyteNex_TextBox ID="beginAll" runat="server"/>
<cc:CyteNex_TextBox ID="endAll" runat="server"/>
<a id="editChangeColDisplay" runat="server" href="javascript:void(0)">编辑表显示字段</a>
<div id="content" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">
function LoadByDevice() { DataList.Load('dataList', { Condition: '<Condition><Span Name="DeviceType" Type="3" Value="' + document.getElementById('deviceType').value + '"/></Condition>' }); }
LoadByDevice();
</script>
</form>
