<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        AjaxPro.Utility.RegisterTypeForAjax(typeof(SolteVex.Ajax.Ajax), this);
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>首页</title>
    <script type="text/javascript" src="/Js/jqueryV172.js"></script>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
    <script type="text/javascript" src="/Js/Control.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p><img id="logo" src="/Images/logo.png" alt="" /> <a href="/list.aspx">产品</a> <a href="/Login.aspx">登录 / 注册</a></p>
        <p><a href="/Member/Profile.aspx">会员资料</a> <a href="/Member/Register.aspx">会员注册</a> <a href="/Message/index.aspx">留言板</a> <a href="/Job/Apply.aspx">在线应聘</a> <a href="/EIMS_C_25.aspx">站内搜索</a> <a href="/Video/index.aspx">视频</a></p>
        <div id="EIMS_C_17_FloatAdvertismentBox" runat="server" style="position:absolute;right:10px;top:100px"></div>
        <cc:CyteNex_IsPostBack ID="EIMS_C_17_FloatAdvertisment_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_17" Ec-MainMethod="SolteVexMain"
            Ec-Code='namespace SolteVex { public class EIMS_C_17 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_17_Init.Create(page, 1, "EIMS_C_17").Run(); } } }'>
            <cc:AttributeItem Name="ImageUrl" Value="/Images/ad.png" />
            <cc:AttributeItem Name="LinkUrl" Value="/list.aspx" />
            <cc:AttributeItem Name="OnLineServiceLocation" Value="100" />
            <cc:AttributeItem Name="OnLineServicePosition" Value="bottom" />
            <cc:AttributeItem Name="RightFixedIsEnable" Value="true" />
        </cc:CyteNex_IsPostBack>
        <div id="EIMS_C_12_1">
            <div id="EIMS_C_12_1_DIV" runat="server">
                <p>账户名：</p><cc:CyteNex_TextBox ID="EIMS_C_12_1_LoginUser" runat="server" DefaultField="Name,Email,Mobile" />
                <p>密　码：</p><cc:CyteNex_TextBox ID="EIMS_C_12_1_LoginPassword" runat="server" TextMode="Password" />
                <input id="EIMS_C_12_1_BLogin" runat="server" type="submit" value="登录" />
            </div>
            <div id="EIMS_C_12_1_DIV_CheckCode" runat="server"></div>
            <div id="EIMS_C_12_1_Logined" runat="server">
                <p>欢迎您：</p><cc:CyteNex_TextBox ID="EIMS_C_12_1_UserName" runat="server" DefaultField="Name" ReadOnly="true" />
                <a href="javascript:void(0)" onclick="SolteVex.Ajax.Ajax.UserLogout();window.location.reload();">退出</a>
                <div id="EIMS_C_40012_1">
                    <p>我的订单（共<span id="EIMS_C_40012_1_totalnumber" runat="server"></span>个）<select id="EIMS_C_40012_1_selectage" runat="server" onchange="location.href='?status=' + this.value"><option value="-1">请选择</option></select></p>
                    <asp:Repeater ID="EIMS_C_40012_1_AllList" runat="server">
                        <ItemTemplate><p><%# Eval("OrderNo") %> ￥<%# Eval("TotalMoney") %> <%# Eval("DateTime") %></p></ItemTemplate>
                    </asp:Repeater>
                    <cc:CyteNex_Paging ID="EIMS_C_40012_1_Paging" runat="server" />
                    <cc:CyteNex_IsPostBack ID="EIMS_C_40012_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_40012_1" Ec-MainMethod="SolteVexMain"
                        Ec-Code='namespace SolteVex { public class EIMS_C_40012_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_40012_Init.Create(page, 1, "EIMS_C_40012_1").Run(); } } }'>
                        <cc:AttributeItem Name="PageSize" Value="5" />
                        <cc:AttributeItem Name="PageIndexName" Value="pageindex" />
                    </cc:CyteNex_IsPostBack>
                </div>
            </div>
            <div id="EIMS_C_12_1_ShowError" runat="server"></div>
            <cc:CyteNex_IsPostBack ID="EIMS_C_12_1_PostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_12_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_12_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_12_1_BLogin"] != null) { SolteVex.Site.Control.EIMS_C_12_Submit.Create(page, 1, "EIMS_C_12_1").Run(); } SolteVex.Site.Control.EIMS_C_12_Init.Create(page, 1, "EIMS_C_12_1").Run(); } } }'>
                <cc:AttributeItem Name="RedirectURL" Value="/index.aspx" />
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
        <p><a href="/EIMS_C_10003.aspx">搜索</a></p>
        <div id="EIMS_C_229_1">
            <p>分站：</p>
            <cc:CyteNex_Data ID="EIMS_C_229_1_DataHead" runat="server">
                <ItemTemplate><p><%# Eval("Name") %></p></ItemTemplate>
            </cc:CyteNex_Data>
            <cc:CyteNex_IsPostBack ID="EIMS_C_229_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_229_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_229_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_229_Init.Create(page, 1, "EIMS_C_229_1").Run(); } } }'>
                <cc:AttributeItem Name="NavArray" Value="1,2" />
                <cc:AttributeItem Name="Condition" Value="" />
                <cc:AttributeItem Name="FirstNavArray" Value="" />
            </cc:CyteNex_IsPostBack>
        </div>
        <div id="cart">
            <p>购物车</p>
            <div id="cartItems"></div>
            <p>收货人：<input id="contacter" type="text" /> 手机：<input id="mobile" type="text" /> 地址：<input id="address" type="text" />
                快递：<select id="company"></select>
                <input type="button" value="提交订单" onclick="submitOrder()" /></p>
            <p id="cartTip"></p>
        </div>
        <script type="text/javascript">
            var cart = [];
            AjaxMethod('ShoppingCart', 'Get', null, function (r) {
                var o = eval('(' + r + ')'), html = [], i;
                cart = o && o.msg && o.msg.length ? o.msg : [];
                for (i = 0; i < cart.length; i++) { html.push('<p>' + cart[i].ProductId + ' × ' + cart[i].Quantity + ' ￥' + cart[i].ActualPrice + '</p>'); }
                document.getElementById('cartItems').innerHTML = html.join('');
            });
            AjaxMethod('ShoppingCart', 'GetCarriageWay', null, function (r) {
                var o = eval('(' + r + ')'), select = document.getElementById('company'), i;
                var companies = o && o.msg && o.msg.Company ? o.msg.Company : [];
                for (i = 0; i < companies.length; i++) { select.options.add(new Option(companies[i].Name, companies[i].Id)); }
            });
            function submitOrder() {
                var tip = document.getElementById('cartTip'), ids = [], i;
                for (i = 0; i < cart.length; i++) { ids.push(cart[i].Id); }
                var address = { nid: 1, pid: 0, cid: 0, aid: 0, tel: '', zip: '', tname: '', mobile: document.getElementById('mobile').value,
                    contacter: document.getElementById('contacter').value, address: document.getElementById('address').value };
                AjaxMethod('DeliveryAddress', 'Add', address, function (r) {
                    var a = eval('(' + r + ')');
                    if (!a || a.result != 1) { tip.innerHTML = a ? a.msg : r; return; }
                    var added = a.msg[0], j; // the address just added: the member's list comes newest first
                    for (j = 1; j < a.msg.length; j++) { if (+a.msg[j].Id > +added.Id) added = a.msg[j]; }
                    AjaxMethod('ShoppingCart', 'SubmitOrder', { deliveryId: added.Id, ids: ids.join(','), completeAddress: address.address, companyId: document.getElementById('company').value || 0 }, function (s) {
                        var o = eval('(' + s + ')');
                        if (o && o.result == 1) { window.location = '/index.aspx'; } else { tip.innerHTML = o ? o.msg : s; }
                    });
                });
            }
        </script>
    </form>
</body>
</html>
