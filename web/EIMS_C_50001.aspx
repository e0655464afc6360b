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
        <div id="EIMS_C_50001_Loging" runat="server">
            <p>手机号或邮箱：<input id="EIMS_C_50001_Name" runat="server" type="text" /></p>
            <p>密　码：<input id="EIMS_C_50001_Password" runat="server" type="password" /></p>
            <p>验证码：<input id="EIMS_C_50001_InCode" runat="server" type="text" /><cc:CyteNex_CheckCode ID="EIMS_C_50001_CheckCode" runat="server" Width="100" /></p>
            <p><input type="submit" name="EIMS_C_50001_Submit" value="登录" /> <a href="/Member/SignUp.aspx">手机号或邮箱注册</a> <a href="/Member/Password.aspx">忘记密码</a></p>
            <p><span id="EIMS_C_50001_Tip" runat="server"></span></p>
        </div>
        <p><a href="/index.aspx">首页</a></p>
        <cc:CyteNex_IsPostBack ID="EIMS_C_50001_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_50001" Ec-MainMethod="SolteVexMain"
            Ec-Code='namespace SolteVex { public class EIMS_C_50001 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_50001_Submit"] != null) { SolteVex.Site.Control.EIMS_C_50001_Submit.Create(page, 1, "EIMS_C_50001").Run(); } SolteVex.Site.Control.EIMS_C_50001_Init.Create(page, 1, "EIMS_C_50001").Run(); } } }'>
            <cc:AttributeItem Name="ReturnUrl" Value="/Member/Index.aspx" />
        </cc:CyteNex_IsPostBack>
    </form>
</body>
</html>
