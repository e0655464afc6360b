<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>手机号或邮箱注册</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>手机号或邮箱：<input id="EIMS_C_50002_txtName" runat="server" type="text" /><span id="EIMS_C_50002_Tip" runat="server"></span></p>
        <p>密　码：<input id="EIMS_C_50002_txtPwd" runat="server" type="password" /><span id="EIMS_C_50002_pwdTips" runat="server"></span></p>
        <p>验证码：<input id="EIMS_C_50002_inCheckCode" runat="server" type="text" /><cc:CyteNex_CheckCode ID="EIMS_C_50002_CheckCode" runat="server" Width="100" /><span id="EIMS_C_50002_checkCodeTip" runat="server"></span></p>
        <p><input type="submit" name="EIMS_C_50002_Submit" value="注册" /> <a href="/EIMS_C_50001.aspx">登录</a></p>
        <cc:CyteNex_IsPostBack ID="EIMS_C_50002_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_50002" Ec-MainMethod="SolteVexMain"
            Ec-Code='namespace SolteVex { public class EIMS_C_50002 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_50002_Submit"] != null) { SolteVex.Site.Control.EIMS_C_50002_Submit.Create(page, 1, "EIMS_C_50002").Run(); } } } }'>
            <cc:AttributeItem Name="SuccessURL" Value="/index.aspx" />
        </cc:CyteNex_IsPostBack>
    </form>
</body>
</html>
