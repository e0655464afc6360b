<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>留言板</title>
    <script type="text/javascript">
        function EIMS_C_1_1_Check() {
            if (document.getElementById('EIMS_C_1_1_Content').value.replace(/\s/g, '') == '') { alert('留言内容不能为空'); return false; }
            return true;
        }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_1_1">
            <p>姓名：<cc:CyteNex_TextBox ID="EIMS_C_1_1_AuthorName" runat="server" BindField="AuthorName" DisplayName="姓名" /></p>
            <p>留言内容：<cc:CyteNex_TextBox ID="EIMS_C_1_1_Content" runat="server" BindField="Content" DisplayName="留言内容" TextMode="MultiLine" /></p>
            <cc:CyteNex_Button ID="EIMS_C_1_1_Submit" runat="server" Text="提交留言" AttributeControlID="EIMS_C_1_1_IsPostBack" ClientEventName="EIMS_C_1_1_Check()"
                Ec-NameSpace="SolteVex.EIMS_C_1_1_Submit" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_1_1_Submit { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_1_Submit.Create(page, 1, "EIMS_C_1_1").Run(); } } }' />
            <cc:CyteNex_IsPostBack ID="EIMS_C_1_1_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_1_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_1_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_1_Init.Create(page, 1, "EIMS_C_1_1").Run(); } } }'>
                <cc:AttributeItem Name="IsSyncUser" Value="false" />
                <cc:AttributeItem Name="SendEmail" Value="false" />
                <cc:AttributeItem Name="NeedCheck" Value="false" />
                <cc:AttributeItem Name="TypeId" Value="10" />
                <cc:AttributeItem Name="SubmitAfter" Value="" />
                <cc:AttributeItem Name="SuccessMsg" Value="提交留言成功" />
                <cc:AttributeItem Name="FailMsg" Value="提交留言失败" />
                <cc:AttributeItem Name="LoginMsg" Value="请先登录" />
                <cc:AttributeItem Name="NavigateId" Value="" />
                <cc:AttributeItem Name="JumpUrl" Value="#" />
                <cc:AttributeItem Name="AdvisoryIdField" Value="" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
