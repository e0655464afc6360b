<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>找回密码</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>手机号：<input id="mobile" type="text" /> <input type="button" value="获取验证码" onclick="seekPwd('SendMobileCode')" /></p>
        <p>短信验证码：<input id="checkcode" type="text" /> <input type="button" value="验证" onclick="seekPwd('CheckMobileCheckCode')" /></p>
        <p id="seekTip"></p>
        <p>新密码：<input id="EIMS_C_50004_NewPwd" runat="server" type="password" /></p>
        <p><input type="submit" name="EIMS_C_50004_Submit" value="修改密码" /></p>
        <script type="text/javascript">
            function seekPwd(method) {
                var data = { mobile: document.getElementById('mobile').value, checkcode: document.getElementById('checkcode').value, type: 1, seekPwdWay: 'mobile' };
                AjaxMethod('User', method, data, function (r) {
                    var o = eval('(' + r + ')');
                    document.getElementById('seekTip').innerHTML = o ? (method == 'SendMobileCode' && o.result == 1 ? '验证码已发送' : o.msg) : r;
                });
            }
        </script>
        <cc:CyteNex_IsPostBack ID="EIMS_C_50004_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_50004" Ec-MainMethod="SolteVexMain"
            Ec-Code='namespace SolteVex { public class EIMS_C_50004 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_50004_Submit"] != null) { SolteVex.Site.Control.EIMS_C_50004_Submit.Create(page, 1, "EIMS_C_50004").Run(); } SolteVex.Site.Control.EIMS_C_50004_Init.Create(page, 1, "EIMS_C_50004").Run(); } } }'>
            <cc:AttributeItem Name="RedirectURL" Value="/EIMS_C_50001.aspx" />
        </cc:CyteNex_IsPostBack>
    </form>
</body>
</html>
