<%@ Page Language="C#" AutoEventWireup="true" Inherits="Home" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
    <title>首页</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <span id="spHomeCompanyName" runat="server"></span>
            <asp:DropDownList ID="SelectLanguage" runat="server">
                <asp:ListItem Value="s">简体中文</asp:ListItem>
                <asp:ListItem Value="t">繁體中文</asp:ListItem>
            </asp:DropDownList>
        </div>
        <div>
            开通时间：<span id="spOpenTime" runat="server"></span>
            到期时间：<span id="spExpireTime" runat="server"></span>
            剩余天数：<span id="spaceDay" runat="server"></span>
            <span id="bottomSpaceDay" runat="server"></span>
            上次备份：<span id="lastBackdate" runat="server"></span>
            <span id="bottomLastBackdate" runat="server"></span>
            安装数：<span id="spInstallCount" runat="server"></span>
        </div>
        <div>
            <span id="spContentQuality" runat="server"></span>
            <span id="spMeshIntegrateAssess" runat="server"></span>
            <span id="spMeshMarketQuality" runat="server"></span>
        </div>
        <div>
            今日手机访问量：<span id="visitMobileToday">--</span>
            今日访问量：<span id="visitToday">--</span>
            历史访问量：<span id="visitHistory">--</span>
        </div>
        <script type="text/javascript">VisitSum('visitMobileToday', 'visitToday', 'visitHistory');</script>
        <div id="navisList" runat="server">
            <div id="navisPCList" runat="server"></div>
            <div id="divM" runat="server"><div id="navisMobileList" runat="server"></div></div>
            <div id="divWX" runat="server"><div id="navisWeiXinList" runat="server"></div></div>
            <div id="divAPP" runat="server"><div id="navisAPPList" runat="server"></div></div>
        </div>
    </form>
</body>
</html>
