<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>在线预约</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_2_1">
            <p>产品：<asp:Label ID="EIMS_C_2_1_types" runat="server" /> 型号：<asp:Label ID="EIMS_C_2_1_Model" runat="server" /> 价格：<asp:Label ID="EIMS_C_2_1_Price" runat="server" /> 类别：<asp:Label ID="EIMS_C_2_1_TypeName" runat="server" /></p>
            <p>数量：<asp:TextBox ID="EIMS_C_2_1_num" runat="server" /></p>
            <p>订单号：<asp:TextBox ID="EIMS_C_2_1_ordernum" runat="server" ReadOnly="true" /></p>
            <p>公司名称：<cc:CyteNex_TextBox ID="EIMS_C_2_1_company" runat="server" /></p>
            <p>联系人：<asp:TextBox ID="EIMS_C_2_1_contact" runat="server" /></p>
            <p>联系电话：<asp:TextBox ID="EIMS_C_2_1_tel" runat="server" /></p>
            <p>手机号码：<asp:TextBox ID="EIMS_C_2_1_mobile" runat="server" /></p>
            <p>电子邮件：<asp:TextBox ID="EIMS_C_2_1_email" runat="server" /></p>
            <p>交货日期：<cc:CyteNex_TextBox ID="EIMS_C_2_1_jdate" runat="server" /></p>
            <p>订单备注：<asp:TextBox ID="EIMS_C_2_1_content" runat="server" TextMode="MultiLine" /></p>
            <p><input type="submit" name="EIMS_C_2_1_Submit" value="提交预约" /></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_2_1_IPBonLoad" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_2_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_2_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_2_1_Submit"] != null) { SolteVex.Site.Control.EIMS_C_2_Submit.Create(page, 1, "EIMS_C_2_1").Run(); } SolteVex.Site.Control.EIMS_C_2_Init.Create(page, 1, "EIMS_C_2_1").Run(); } } }'>
                <cc:AttributeItem Name="OrderPrefix" Value="YY" />
                <cc:AttributeItem Name="SuccessURL" Value="#" />
                <cc:AttributeItem Name="IsRead" Value="0" />
                <cc:AttributeItem Name="ProductId" Value="-1" />
                <cc:AttributeItem Name="TypeId" Value="10" />
                <cc:AttributeItem Name="IsEmail" Value="0" />
                <cc:AttributeItem Name="FailURL" Value="#" />
                <cc:AttributeItem Name="IsProductCount" Value="false" />
                <cc:AttributeItem Name="ProductCount" Value="" />
                <cc:AttributeItem Name="IsLogin" Value="false" />
                <cc:AttributeItem Name="LoginPath" Value="" />
                <cc:AttributeItem Name="IsUseOrderAssignedRules" Value="false" />
                <cc:AttributeItem Name="UseOrderAssignedRules" Value="" />
                <cc:AttributeItem Name="ProductTypeId" Value="" />
                <cc:AttributeItem Name="ProductParentTypeId" Value="" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
