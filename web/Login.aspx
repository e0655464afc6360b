<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员登录</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_40001_1">
            <p>账户名：<input id="EIMS_C_40001_1_txtName" runat="server" type="text" /><span id="EIMS_C_40001_1_Tip" runat="server"></span></p>
            <p>密　码：<input id="EIMS_C_40001_1_txtpwd" runat="server" type="password" /><span id="EIMS_C_40001_1_pwdTips" runat="server"></span></p>
            <p>确认密码：<input id="EIMS_C_40001_1_txtpwdtrue" runat="server" type="password" /><span id="EIMS_C_40001_1_pwdTip" runat="server"></span></p>
            <p>验证码：<input id="EIMS_C_40001_1_inCheckCode" runat="server" type="text" /><cc:CyteNex_CheckCode ID="EIMS_C_40001_1_CheckCode" runat="server" Width="100" /><span id="EIMS_C_40001_1_checkCodeTip" runat="server"></span></p>
            <p><input type="submit" name="EIMS_C_40001_1_Submit" value="注册" /></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_40001_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_40001_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_40001_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_40001_1_Submit"] != null) { SolteVex.Site.Control.EIMS_C_40001_Submit.Create(page, 1, "EIMS_C_40001_1").Run(); } } } }'>
                <cc:AttributeItem Name="RedirectURL" Value="/index.aspx" />
            </cc:CyteNex_IsPostBack>
        </div>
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
    </form>
</body>
</html>
