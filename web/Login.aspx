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
    </form>
</body>
</html>
