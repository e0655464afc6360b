<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>产品详情</title>
    <script type="text/javascript" src="/Js/EIMS_C_10.js"></script>
    <script type="text/javascript" src="/Js/Control.js"></script>
    <style type="text/css">
        .EIMS_C_10_1_LeftButtonsH, .EIMS_C_10_1_ImageListH, .EIMS_C_10_1_RightButtonsH { display: inline-block; vertical-align: middle; }
        .EIMS_C_10_1_ImageListH { width: 360px; overflow: hidden; white-space: nowrap; }
        .EIMS_C_10_1_ShowPanelH div { display: inline-block; margin-right: 5px; }
        .EIMS_C_10_1_ShowPanelH img { height: 60px; }
    </style>
</head>
<body>
    <form id="form1" runat="server">
        <div id="EIMS_C_10_1_Panel" runat="server">
            <div id="EIMS_C_10_1_MultiImageShow" runat="server"></div>
            <cc:CyteNex_IsPostBack ID="EIMS_C_10_1_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_10_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_10_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_10_Init.Create(page, 1, "EIMS_C_10_1").Run(); } } }'>
                <cc:AttributeItem Name="ShowLeft" Value="true" />
                <cc:AttributeItem Name="Width" Value="400" />
                <cc:AttributeItem Name="Height" Value="300" />
                <cc:AttributeItem Name="AutoRoll" Value="true" />
                <cc:AttributeItem Name="RollSpeed" Value="10" />
                <cc:AttributeItem Name="RunRepeat" Value="true" />
                <cc:AttributeItem Name="RellPosition" Value="下" />
                <cc:AttributeItem Name="LeftPosition" Value="0" />
                <cc:AttributeItem Name="TopPosition" Value="0" />
                <cc:AttributeItem Name="ImgeSpace" Value="5" />
                <cc:AttributeItem Name="IsShowHandLens" Value="false" />
                <cc:AttributeItem Name="AutoScrolling" Value="true" />
                <cc:AttributeItem Name="IsKeepStyleMouseOver" Value="true" />
                <cc:AttributeItem Name="ImageRemark" Value="" />
                <cc:AttributeItem Name="ChangeImageWay" Value="click" />
                <cc:AttributeItem Name="PageOpenStyle" Value="_blank" />
                <cc:AttributeItem Name="BigImageCol" Value="BigImageUrl" />
                <cc:AttributeItem Name="ChangeWithMove" Value="false" />
                <cc:AttributeItem Name="CBigImageAn" Value="" />
                <cc:AttributeItem Name="BigBtn" Value="false" />
                <cc:AttributeItem Name="BigImageButton" Value="false" />
                <cc:AttributeItem Name="Order" Value="Id" />
                <cc:AttributeItem Name="Rows" Value="1" />
                <cc:AttributeItem Name="IsDirection" Value="true" />
                <cc:AttributeItem Name="BindCol" Value="Id" />
                <cc:AttributeItem Name="BigBtnShowWay" Value="" />
                <cc:AttributeItem Name="AutoScrollAn" Value="" />
                <cc:AttributeItem Name="AutoRollTime" Value="3" />
            </cc:CyteNex_IsPostBack>
        </div>
        <div id="EIMS_C_3_1">
            <p id="EIMS_C_3_1_Upli" runat="server">上一个：<a id="EIMS_C_3_1_Up" runat="server"><asp:Label ID="EIMS_C_3_1_UpNew" runat="server" /></a></p>
            <p id="EIMS_C_3_1_Downli" runat="server">下一个：<a id="EIMS_C_3_1_Down" runat="server"><asp:Label ID="EIMS_C_3_1_DownNew" runat="server" /></a></p>
            <cc:CyteNex_IsPostBack ID="EIMS_C_3_1_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_3_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_3_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_3_Init.Create(page, 1, "EIMS_C_3_1").Run(); } } }'>
                <cc:AttributeItem Name="NavigateId" Value="10" />
                <cc:AttributeItem Name="IsShowTitle" Value="true" />
                <cc:AttributeItem Name="TitleSize" Value="10" />
                <cc:AttributeItem Name="Order" Value="" />
                <cc:AttributeItem Name="Filter" Value="-1" />
                <cc:AttributeItem Name="UpMsg" Value="没有了" />
                <cc:AttributeItem Name="DownMsg" Value="没有了" />
            </cc:CyteNex_IsPostBack>
        </div>
        <div id="EIMS_Comment">
            <p>昵称：<asp:TextBox ID="EIMS_NickName" runat="server" /></p>
            <p>评论内容：<asp:TextBox ID="EIMS_Content" runat="server" TextMode="MultiLine" /></p>
            <cc:CyteNex_ImageButton ID="EIMS_CommentSubmit" runat="server" Cse="产品评论" AlternateText="提交评论" SuccessPage="/index.aspx">
                <cc:FormActionItem CtrlId="EIMS_NickName" CType="文本框" />
                <cc:FormActionItem CtrlId="EIMS_Content" CType="文本框" ClientEvent="不能为空" ErrorMsg="评论内容不能为空" />
            </cc:CyteNex_ImageButton>
        </div>
    </form>
</body>
</html>
