<%@ Page Language="C#" AutoEventWireup="true" Inherits="Default" %>
<%-- Without page/option/nId in the address the frames keep these: the menu of the home section
     (option = SitePublicEnum.Model.IndexPCContainer, now 129, as Left.aspx links Home.aspx) and Home. --%>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
    <title>网站管理后台</title>
</head>
<body>
    <form id="form1" runat="server">
        <iframe id="left" runat="server" name="left" src="left.aspx?option=129&amp;nId=1" width="200" height="700" frameborder="0"></iframe>
        <iframe id="right" runat="server" name="right" src="Home.aspx" width="1000" height="700" frameborder="0"></iframe>
    </form>
</body>
</html>
