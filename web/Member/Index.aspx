<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>会员中心</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_117_1">
            <cc:CyteNex_Data ID="EIMS_C_117_1_Data" runat="server">
                <ItemTemplate><p><img src="<%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("Image") %>" alt="头像" /></p>
                    <p>会员名：<%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("Name") %></p>
                    <p>会员组：<%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("GroupName") %></p>
                    <p>上次登录：<%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("LastLoginTime") %></p></ItemTemplate>
            </cc:CyteNex_Data>
            <p><a href="/index.aspx">首页</a> <a href="/Member/Password.aspx">修改密码</a></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_117_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_117_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_117_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_117_Init.Create(page, 1, "EIMS_C_117_1").Run(); } } }'>
                <cc:AttributeItem Name="RedirectURL" Value="/EIMS_C_50001.aspx" />
                <cc:AttributeItem Name="DefaultUserImg" Value="/Images/Control/EIMS_CI_63_HeadImg.png" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
