<%@ Page Language="C#" Inherits="SolteVex.Ajax.SolteVexBasePage, SolteVex.Ajax" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>新闻</title>
    <script type="text/javascript" src="/Ajax/AjaxMethod.ashx"></script>
    <script type="text/javascript" src="/Js/Control.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="/index.aspx">首页</a> <a href="/EIMS_C_10003.aspx">搜索</a></p>
        <div id="EIMS_C_10005_1">
            <cc:CyteNex_Data ID="EIMS_C_10005_1_Data" runat="server">
                <ItemTemplate><h3><%# ((SolteVex.Site.Business.Navigate.Base.IDataContent)Container.DataItem).GetPropertyToString(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.普通数据, "Title") %></h3>
                    <div><%# ((SolteVex.Site.Business.Navigate.Base.IDataContent)Container.DataItem).GetPropertyToString(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.PC数据, "Content") %></div></ItemTemplate>
            </cc:CyteNex_Data>
            <div id="EIMS_C_10005_1_IndexItem" runat="server"><a id="preItem">上一篇</a> <a id="nextItem">下一篇</a></div>
            <div id="EIMS_C_10005_1_Ids" runat="server"></div>
            <script type="text/javascript">
                (function () {
                    var d = document.getElementById('EIMS_C_10005_1_IndexItem'), url = d.getAttribute('url') || '', links = { preid: 'preItem', nextid: 'nextItem' }, k;
                    for (k in links) { if (d.getAttribute(k)) { document.getElementById(links[k]).href = url + (url.indexOf('?') < 0 ? '?' : '&') + 'Id=' + d.getAttribute(k); } }
                })();
            </script>
            <cc:CyteNex_IsPostBack ID="EIMS_C_10005_1_IsPostBack" runat="server" IsPostBackRun="true" Ec-NameSpace="SolteVex.EIMS_C_10005_1" Ec-MainMethod="SolteVexMain"
                Ec-Code='namespace SolteVex { public class EIMS_C_10005_1 { public void SolteVexMain(System.Web.UI.Page page) { SolteVex.Site.Control.EIMS_C_10005_Init.Create(page, 2, "EIMS_C_10005_1").Run(); } } }'>
                <cc:AttributeItem Name="NavigateId" Value="1" />
                <cc:AttributeItem Name="Order" Value="[DateTime] asc" />
                <cc:AttributeItem Name="Url" Value="/News/Detail.aspx" />
            </cc:CyteNex_IsPostBack>
        </div>
        <div id="EIMS_Comment">
            <p>昵称：<asp:TextBox ID="EIMS_NickName" runat="server" /></p>
            <p>评论内容：<asp:TextBox ID="EIMS_Content" runat="server" TextMode="MultiLine" /></p>
            <cc:CyteNex_ImageButton ID="EIMS_CommentSubmit" runat="server" Cse="新闻评论" AlternateText="提交评论" SuccessPage="/index.aspx">
                <cc:FormActionItem CtrlId="EIMS_NickName" CType="文本框" />
                <cc:FormActionItem CtrlId="EIMS_Content" CType="文本框" ClientEvent="不能为空" ErrorMsg="评论内容不能为空" />
            </cc:CyteNex_ImageButton>
        </div>
    </form>
</body>
</html>
