<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>视频</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_56_1">
            <div id="EIMS_C_56_1_Paras" runat="server"></div>
            <cc:CyteNex_IsPostBack ID="EIMS_C_56_1_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_56_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_56_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_56_Init.Create(page, 1, "EIMS_C_56_1").Run(); } } }'>
                <cc:AttributeItem Name="SingleFile" Value="false" />
                <cc:AttributeItem Name="TableName" Value="T_Files" />
                <cc:AttributeItem Name="Width" Value="400" />
                <cc:AttributeItem Name="Height" Value="300" />
                <cc:AttributeItem Name="FilePath" Value="Private/Files" />
                <cc:AttributeItem Name="PageUrl" Value="" />
                <cc:AttributeItem Name="NavigateId" Value="0" />
                <cc:AttributeItem Name="IsAutoPlay" Value="true" />
                <cc:AttributeItem Name="IsContinue" Value="true" />
                <cc:AttributeItem Name="DefaultVolume" Value="75" />
                <cc:AttributeItem Name="IsShowBar" Value="true" />
                <cc:AttributeItem Name="BarColor" Value="#000033" />
                <cc:AttributeItem Name="BarTransparent" Value="60" />
                <cc:AttributeItem Name="GlowColor" Value="#66ff00" />
                <cc:AttributeItem Name="IconColor" Value="#FFFFFF" />
                <cc:AttributeItem Name="TextColor" Value="#FFFFFF" />
                <cc:AttributeItem Name="LogoText" Value="" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
