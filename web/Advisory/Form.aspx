<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>在线咨询</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_10002_1">
            <div id="EIMS_C_10002_1_Params" runat="server"></div>
            <div id="EIMS_C_10002_1_Main" runat="server">
                主题：<cc:CyteNex_TextBox ID="EIMS_C_10002_1_Title" runat="server" BindField="Title" /><br />
                姓名：<cc:CyteNex_TextBox ID="EIMS_C_10002_1_AuthorName" runat="server" BindField="AuthorName" /><br />
                电话：<cc:CyteNex_TextBox ID="EIMS_C_10002_1_Telephone" runat="server" BindField="Telephone" /><br />
                邮箱：<cc:CyteNex_TextBox ID="EIMS_C_10002_1_Email" runat="server" BindField="Email" />
            </div>
            <p><input type="submit" name="EIMS_C_10002_1_Submit" value="提交" /> <a href="/index.aspx">首页</a></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_10002_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_10002_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_10002_1 { public void SolteVexMain(System.Web.UI.Page page) { if (page.IsPostBack &amp;&amp; page.Request.Form["EIMS_C_10002_1_Submit"] != null) { SolteVex.Site.Control.EIMS_C_10002_Submit.Create(page, 1, "EIMS_C_10002_1").Run(); } else { SolteVex.Site.Control.EIMS_C_10002_Init.Create(page, 1, "EIMS_C_10002_1").Run(); } } } }'>
                <cc:AttributeItem Name="IsMemberUse" Value="false" />
                <cc:AttributeItem Name="NoSessionUrl" Value="/Login.aspx" />
                <cc:AttributeItem Name="FillMemberInfo" Value="false" />
                <cc:AttributeItem Name="SubmitSuccessUrl" Value="/Advisory/Form.aspx" />
                <cc:AttributeItem Name="TypeId" Value="1" />
                <cc:AttributeItem Name="TempletStyle" Value="1" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
