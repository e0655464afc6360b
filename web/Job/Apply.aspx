<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>在线应聘</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_27_1">
            <p>应聘职位：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Job" runat="server" /></p>
            <p>姓名：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Name" runat="server" /></p>
            <p>年龄：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Age" runat="server" /></p>
            <p>毕业院校：<cc:CyteNex_TextBox ID="EIMS_C_27_1_School" runat="server" /></p>
            <p>所学专业：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Professtional" runat="server" /></p>
            <p>最高学历：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Education" runat="server" /></p>
            <p>工作经历：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Work" runat="server" TextMode="MultiLine" /></p>
            <p>自我介绍：<cc:CyteNex_TextBox ID="EIMS_C_27_1_MySelf" runat="server" TextMode="MultiLine" /></p>
            <p>联系地址：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Address" runat="server" /></p>
            <p>联系电话：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Tel" runat="server" /></p>
            <p>邮件地址：<cc:CyteNex_TextBox ID="EIMS_C_27_1_Email" runat="server" /></p>
            <cc:CyteNex_Button ID="EIMS_C_27_1_Submit" runat="server" Text="提交" AttributeControlID="EIMS_C_27_1_IsPostBack"
                Ec-NameSpace="SolteVex.EIMS_C_27_1_Submit" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_27_1_Submit { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_27_Submit.Create(page, 1, "EIMS_C_27_1").Run(); } } }' />
            <cc:CyteNex_IsPostBack ID="EIMS_C_27_1_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_27_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_27_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_27_Init.Create(page, 1, "EIMS_C_27_1").Run(); } } }'>
                <cc:AttributeItem Name="IsMessage" Value="false" />
                <cc:AttributeItem Name="Url" Value="" />
                <cc:AttributeItem Name="NavigateId" Value="" />
                <cc:AttributeItem Name="TypeId" Value="10" />
                <cc:AttributeItem Name="LinkUrl" Value="#" />
                <cc:AttributeItem Name="IsSelectType" Value="false" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
