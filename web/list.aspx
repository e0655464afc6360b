<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>产品列表</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
    <script type="text/javascript" src="/Js/Control.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_40018_1">
            <input id="EIMS_C_40018_1_typeId" runat="server" type="hidden" />
            <asp:Repeater ID="EIMS_C_40018_1_repProductList" runat="server">
                <ItemTemplate>
                    <p><a href="/product.aspx?Id=<%# Eval("ID") %>"><%# Eval("Name") %></a> ￥<%# Eval("MemberPrice") %> <a href="/Appointment/index.aspx?id=<%# Eval("ID") %>">在线预约</a>
                        <a href="javascript:void(0)" onclick="AjaxMethod('ShoppingCart','AddProduct',{productId:<%# Eval("ID") %>,quantity:1},function(r){alert(r);})">加入购物车</a></p>
                </ItemTemplate>
            </asp:Repeater>
            <p>共<span id="EIMS_C_40018_1_pagetext" runat="server"></span>件，第<span id="EIMS_C_40018_1_currentPage" runat="server"></span>/<span id="EIMS_C_40018_1_pageCount" runat="server"></span>页</p>
            <cc:CyteNex_Paging ID="EIMS_C_40018_1_Paging" runat="server" />
            <cc:CyteNex_IsPostBack ID="EIMS_C_40018_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_40018_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_40018_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_40018_Init.Create(page, 1, "EIMS_C_40018_1").Run(); } } }'>
                <cc:AttributeItem Name="ProductCount" Value="2" />
                <cc:AttributeItem Name="PageIndexName" Value="pageindex" />
                <cc:AttributeItem Name="IsSaleList" Value="false" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
