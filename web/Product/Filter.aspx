<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>产品筛选</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="/index.aspx">首页</a></p>
        <p>分类：<asp:Repeater ID="EIMS_C_50006_repTypeList" runat="server">
            <ItemTemplate><a href="?TypeId=<%# Eval("ID") %>"><%# Eval("Name") %></a>
                <asp:Repeater ID="EIMS_C_50006_repType" runat="server"><ItemTemplate> <a href="?TypeId=<%# Eval("ID") %>"><%# Eval("Name") %></a></ItemTemplate></asp:Repeater></ItemTemplate>
        </asp:Repeater></p>
        <p>排序：<a href="?TypeId=<%= Server.UrlEncode(Request["TypeId"]) %>&amp;Order=1">价格</a> <a href="?TypeId=<%= Server.UrlEncode(Request["TypeId"]) %>&amp;Order=2">销量</a> <a href="?TypeId=<%= Server.UrlEncode(Request["TypeId"]) %>&amp;Order=3">评论</a> <a href="?TypeId=<%= Server.UrlEncode(Request["TypeId"]) %>&amp;Order=4">最新</a></p>
        <asp:Repeater ID="EIMS_C_50006_repProductList" runat="server">
            <ItemTemplate><p><%# Eval("Name") %> ￥<%# Eval("MemberPrice") %></p></ItemTemplate>
        </asp:Repeater>
        <cc:CyteNex_IsPostBack ID="EIMS_C_50006_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_50006" Ec-MainMethod="SolteVexMain"
            Ec-Code='namespace SolteVex { public class EIMS_C_50006 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_50006_Init.Create(page, 1, "EIMS_C_50006").Run(); } } }'>
            <cc:AttributeItem Name="ProductCount" Value="8" />
            <cc:AttributeItem Name="ProductPage" Value="pageindex" />
            <cc:AttributeItem Name="ShowPurchase" Value="false" />
            <cc:AttributeItem Name="DefShowType" Value="1" />
        </cc:CyteNex_IsPostBack>
    </form>
</body>
</html>
