<%@ Page Language="C#" AutoEventWireup="true" Inherits="Default" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>网站管理后台</title>
</head>
<body>
    <form id="form1" runat="server">
        <iframe id="left" runat="server" name="left" src="left.aspx" width="200" height="700" frameborder="0"></iframe>
        <iframe id="right" runat="server" name="right" src="Home.aspx" width="1000" height="700" frameborder="0"></iframe>
    </form>
</body>
</html>
