<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>手机首页</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
    <script type="text/javascript" src="/Js/Control.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_12_1">
            <div id="EIMS_C_12_1_DIV" runat="server">
                <p>账户名：</p><cc:CyteNex_TextBox ID="EIMS_C_12_1_LoginUser" runat="server" DefaultField="Name,Email,Mobile" />
                <p>密　码：</p><cc:CyteNex_TextBox ID="EIMS_C_12_1_LoginPassword" runat="server" TextMode="Password" />
                <input id="EIMS_C_12_1_BLogin" runat="server" type="submit" value="登录" />
            </div>
            <div id="EIMS_C_12_1_DIV_CheckCode" runat="server"></div>
            <div id="EIMS_C_12_1_Logined" runat="server">
                <p>欢迎您：</p><cc:CyteNex_TextBox ID="EIMS_C_12_1_UserName" runat="server" DefaultField="Name" ReadOnly="true" />
            </div>
            <div id="EIMS_C_12_1_ShowError" runat="server"></div>
            <cc:CyteNex_IsPostBack ID="EIMS_C_12_1_PostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_12_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_12_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_12_1_BLogin"] != null) { SolteVex.Site.Control.EIMS_C_12_Submit.Create(page, 1, "EIMS_C_12_1").Run(); } SolteVex.Site.Control.EIMS_C_12_Init.Create(page, 1, "EIMS_C_12_1").Run(); } } }'>
                <cc:AttributeItem Name="RedirectURL" Value="/m/index.aspx" />
                <cc:AttributeItem Name="LoginSuccess" Value="" />
                <cc:AttributeItem Name="LoginFail" Value="登录失败" />
                <cc:AttributeItem Name="Style" Value="" />
                <cc:AttributeItem Name="EnableCheckCode" Value="false" />
                <cc:AttributeItem Name="LoginKeep" Value="2" />
                <cc:AttributeItem Name="MultiUserLogin" Value="true" />
                <cc:AttributeItem Name="LoginLimitTime" Value="30" />
                <cc:AttributeItem Name="AutoLoginDays" Value="5" />
                <cc:AttributeItem Name="Verify" Value="false" />
                <cc:AttributeItem Name="AllowLoginGroup" Value="-1" />
            </cc:CyteNex_IsPostBack>
        </div>
        <div id="EIMS_C_40018_1">
            <input id="EIMS_C_40018_1_typeId" runat="server" type="hidden" />
            <asp:Repeater ID="EIMS_C_40018_1_repProductList" runat="server">
                <ItemTemplate>
                    <p><%# Eval("Name") %> ￥<%# Eval("MemberPrice") %>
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
