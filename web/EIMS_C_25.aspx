<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>站内搜索</title>
    <script type="text/javascript" src="/Js/Control.js"></script>
</head>
<body>
    <form method="get" action="/EIMS_C_25.aspx">
        <p>关键字：<input name="key" type="text" /> <input type="submit" value="搜索" /></p>
    </form>
    <form id="form1" runat="server">
        <div id="EIMS_C_25_1">
            <div id="EIMS_C_25_1_Top" runat="server"></div>
            <div id="EIMS_C_25_1_TypeList" runat="server"></div>
            <div id="EIMS_C_25_1_Content" runat="server">
                <cc:CyteNex_Data ID="EIMS_C_25_1_Data" runat="server">
                    <ItemTemplate><p><a href="/<%# ((DataHelper.IData)Container.DataItem).GetPropertyToString("PageUrl") %>?Id=<%# ((DataHelper.IData)Container.DataItem).GetPropertyToString("Id") %>"><%# ((DataHelper.IData)Container.DataItem).GetPropertyToString("Name") %></a></p></ItemTemplate>
                </cc:CyteNex_Data>
            </div>
            <cc:CyteNex_Paging ID="EIMS_C_25_1_Paging" runat="server" />
            <cc:CyteNex_IsPostBack ID="EIMS_C_25_1_IsPostBack" runat="server" Ec-NameSpace="SolteVex.EIMS_C_25_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_25_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_25_Init.Create(page, 1, "EIMS_C_25_1").Run(); } } }'>
                <cc:AttributeItem Name="ShowNaviData" Value="true" />
                <cc:AttributeItem Name="ShowDataList" Value="true" />
                <cc:AttributeItem Name="ShowTypeList" Value="false" />
                <cc:AttributeItem Name="TagDeviceType" Value="0" />
                <cc:AttributeItem Name="ListNavigateId" Value="10" />
                <cc:AttributeItem Name="ListTypeId" Value="-1" />
                <cc:AttributeItem Name="ShowNavigateSumInfo" Value="false" />
                <cc:AttributeItem Name="ShowColumnMap" Value="" />
                <cc:AttributeItem Name="ShowColumnList" Value="Name" />
                <cc:AttributeItem Name="IsSerchIcon" Value="false" />
                <cc:AttributeItem Name="ShowTypeSumInfo" Value="false" />
                <cc:AttributeItem Name="ShowPageUrl" Value="EIMS_C_25.aspx" />
                <cc:AttributeItem Name="ProColumnList" Value="Name" />
                <cc:AttributeItem Name="ShowProUrl" Value="product.aspx" />
                <cc:AttributeItem Name="ProFilePath" Value="" />
                <cc:AttributeItem Name="NewColumnList" Value="Title,Content" />
                <cc:AttributeItem Name="ShowNewUrl" Value="index.aspx" />
                <cc:AttributeItem Name="NewFilePath" Value="" />
                <cc:AttributeItem Name="FileColumnList" Value="Name,Introduce" />
                <cc:AttributeItem Name="ShowFileUrl" Value="index.aspx" />
                <cc:AttributeItem Name="FileFilePath" Value="" />
                <cc:AttributeItem Name="ShowOrder" Value="Id desc" />
                <cc:AttributeItem Name="SplitPage" Value="true" />
                <cc:AttributeItem Name="PagingerId" Value="EIMS_C_25_1_Paging" />
                <cc:AttributeItem Name="PageSize" Value="10" />
                <cc:AttributeItem Name="PageIndex" Value="1" />
                <cc:AttributeItem Name="PiParaName" Value="pageindex" />
                <cc:AttributeItem Name="PageGroupId" Value="" />
                <cc:AttributeItem Name="PageGroup" Value="" />
                <cc:AttributeItem Name="UnityFilePath" Value="FilePath" />
            </cc:CyteNex_IsPostBack>
        </div>
    </form>
</body>
</html>
