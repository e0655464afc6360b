<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员注册</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_13">
            <div id="EIMS_C_13_DIV" runat="server">
                <p>账户名：</p><cc:CyteNex_TextBox ID="EIMS_C_13_Name" runat="server" DefaultField="Name" />
                <p>密　码：</p><cc:CyteNex_TextBox ID="EIMS_C_13_Password" runat="server" DefaultField="Password" TextMode="Password" />
                <p>邮　箱：</p><cc:CyteNex_TextBox ID="EIMS_C_13_Email" runat="server" DefaultField="Email" />
            </div>
            <table><tr id="EIMS_C_13group" runat="server" style="display:none"><td>会员类型：</td><td><cc:CyteNex_DropDownList ID="EIMS_C_13_groupddl" runat="server" /></td></tr></table>
            <div id="EIMS_C_13_DIV_CheckCode" runat="server">
                <p>验证码：<cc:CyteNex_TextBox ID="EIMS_C_13_CheckCodeTxt" runat="server" /><cc:CyteNex_CheckCode ID="EIMS_C_13_CheckCode" runat="server" BindCheckBox="EIMS_C_13_CheckCodeTxt" Width="100" /></p>
            </div>
            <p>会员协议：</p>
            <div id="EIMS_C_13AgreementInfo" runat="server"></div>
            <p><input type="submit" name="EIMS_C_13_BRegister" value="同意协议并注册" /></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_13_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_13" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_13 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_13_Init.Create(page, 1, "EIMS_C_13").Run(); if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_13_BRegister"] != null) { SolteVex.Site.Control.EIMS_C_13_Submit.Create(page, 1, "EIMS_C_13").Run(); } } } }'>
                <cc:AttributeItem Name="RedirectURL" Value="/index.aspx" />
                <cc:AttributeItem Name="SuccessMsg" Value="注册成功" />
                <cc:AttributeItem Name="FailMsg" Value="注册失败" />
                <cc:AttributeItem Name="IsInCheckCode" Value="true" />
                <cc:AttributeItem Name="IsOpenUserGroup" Value="true" />
                <cc:AttributeItem Name="DefaultUserGroup" Value="1" />
                <cc:AttributeItem Name="RegisterType" Value="1" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
