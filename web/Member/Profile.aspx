<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员资料</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_63_1">
            <div id="EIMS_C_63_1_DIV" runat="server">
                <p>账户名：<input id="EIMS_C_63_1_Name" runat="server" type="text" /><input id="HEIMS_C_63_1_Name" runat="server" type="hidden" /></p>
                <p>真实姓名：</p><cc:CyteNex_TextBox ID="EIMS_C_63_1_RealityName" runat="server" BindField="RealityName" />
                <p>邮箱：</p><cc:CyteNex_TextBox ID="EIMS_C_63_1_Email" runat="server" BindField="Email" />
                <p>QQ：</p><cc:CyteNex_TextBox ID="EIMS_C_63_1_QQ" runat="server" BindField="QQ" />
            </div>
            <p>手机：<cc:CyteNex_TextBox ID="EIMS_C_63_1_Mobile" runat="server" /></p>
            <p>电话：<cc:CyteNex_TextBox ID="EIMS_C_63_1_TelephonePre" runat="server" Width="50" />-<cc:CyteNex_TextBox ID="EIMS_C_63_1_Telephone" runat="server" /></p>
            <p><input type="submit" name="EIMS_C_63_1_Submit" value="保存" /></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_63_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_63_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_63_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_63_1_Submit"] != null) { SolteVex.Site.Control.EIMS_C_63_Submit.Create(page, 1, "EIMS_C_63_1").Run(); } SolteVex.Site.Control.EIMS_C_63_Init.Create(page, 1, "EIMS_C_63_1").Run(); } } }'>
                <cc:AttributeItem Name="ValidFields" Value="" />
                <cc:AttributeItem Name="LoginUrl" Value="/Login.aspx" />
                <cc:AttributeItem Name="SuccessUrl" Value="/Member/Profile.aspx" />
                <cc:AttributeItem Name="IntegralFields" Value="" />
                <cc:AttributeItem Name="Integral" Value="0" />
                <cc:AttributeItem Name="PopUrl" Value="" />
                <cc:AttributeItem Name="EmailValidUrl" Value="" />
                <cc:AttributeItem Name="NavigateId" Value="" />
                <cc:AttributeItem Name="ArriveId" Value="" />
                <cc:AttributeItem Name="MobileValidUrl" Value="" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
