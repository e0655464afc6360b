<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>搜索</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
</head>
<body>
    <form action="/EIMS_C_10003.aspx" method="get">
        <p><input name="key" type="text" /> <input type="submit" value="搜索" /> <a href="/index.aspx">首页</a></p>
    </form>
    <form id="form1" runat="server">
        <div id="EIMS_C_10003_1">
            <div id="EIMS_C_10003_1_Top" runat="server"></div>
            <div id="EIMS_C_10003_1_TypeList" runat="server"></div>
            <div id="EIMS_C_10003_1_Content" runat="server">
                <cc:CyteNex_Data ID="EIMS_C_10003_1_Data" runat="server" StP-PageSize="2">
                    <HeaderTemplate><table><tr><th>标题</th><th>内容</th><th>时间</th></tr></HeaderTemplate>
                    <ItemTemplate><tr><td><a href="<%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("PageUrl") %>?Id=<%# Eval("ID") %>"><%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("Name") %></a></td>
                        <td><%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("Content") %></td><td><%# ((SolteVex.Site.Service.Base.IService)Container.DataItem).GetPropertyToString("DateTime") %></td></tr></ItemTemplate>
                    <FooterTemplate></table></FooterTemplate>
                </cc:CyteNex_Data>
                <input id="EIMS_C_10003_1_MoreNewsBtn" runat="server" type="button" value="更多" onclick="var m=/([?&amp;]pageindex=)(\d+)/.exec(location.href);location.href=m?location.href.replace(m[0],m[1]+(+m[2]+1)):location.href+(location.search?'&amp;':'?')+'pageindex=2';" />
            </div>
        </div>
        <cc:CyteNex_IsPostBack ID="EIMS_C_10003_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_10003_1" Ec-MainMethod="SolteVexMain"
            Ec-Code='namespace SolteVex { public class EIMS_C_10003_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_10003_Init.Create(page, 1, "EIMS_C_10003_1").Run(); } } }'>
            <cc:AttributeItem Name="TopShow" Value="false" />
            <cc:AttributeItem Name="ContentShow" Value="true" />
            <cc:AttributeItem Name="NavigateShow" Value="true" />
            <cc:AttributeItem Name="NavigateDepth" Value="0" />
            <cc:AttributeItem Name="ParentNaviID" Value="1" />
            <cc:AttributeItem Name="TypeId" Value="-1" />
            <cc:AttributeItem Name="SearchAll" Value="false" />
            <cc:AttributeItem Name="HighLightFields" Value="" />
            <cc:AttributeItem Name="ShowColumnList" Value="Name,Content" />
            <cc:AttributeItem Name="UseFontHighlight" Value="true" />
            <cc:AttributeItem Name="ShowSumData" Value="true" />
            <cc:AttributeItem Name="ShowPageUrl" Value="/EIMS_C_10003.aspx" />
            <cc:AttributeItem Name="ProColumnList" Value="Name,Introduce" />
            <cc:AttributeItem Name="ShowProUrl" Value="/index.aspx" />
            <cc:AttributeItem Name="ProFilePath" Value="" />
            <cc:AttributeItem Name="NewColumnList" Value="Title,Content" />
            <cc:AttributeItem Name="ShowNewUrl" Value="/News/Detail.aspx" />
            <cc:AttributeItem Name="NewFilePath" Value="" />
            <cc:AttributeItem Name="FileColumnList" Value="Name,Introduce" />
            <cc:AttributeItem Name="ShowFileUrl" Value="/index.aspx" />
            <cc:AttributeItem Name="FileFilePath" Value="" />
            <cc:AttributeItem Name="ShowOrder" Value="DateTime Desc,Id Desc" />
            <cc:AttributeItem Name="SplitPage" Value="true" />
            <cc:AttributeItem Name="PagingerId" Value="" />
            <cc:AttributeItem Name="PageSize" Value="2" />
            <cc:AttributeItem Name="PageIndex" Value="1" />
            <cc:AttributeItem Name="PiParaName" Value="pageindex" />
            <cc:AttributeItem Name="PageGroupId" Value="1" />
            <cc:AttributeItem Name="PageGroup" Value="/News/Detail.aspx" />
            <cc:AttributeItem Name="UseStrLength" Value="0" />
        </cc:CyteNex_IsPostBack>
    </form>
</body>
</html>
