<%@ Page Language="C#" AutoEventWireup="true" Inherits="Left" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
    <title>菜单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p id="pbackground" runat="server">
            <a id="EditLogo" runat="server" href="#"><asp:Image ID="eHead_Img" runat="server" /></a>
            <b id="bPhs" runat="server"></b>
        </p>
        <span id="spLeftCompanyName" runat="server"></span>
        <span id="spPrivilegeName" runat="server"></span>
        <asp:Literal ID="ltMenuHtml" runat="server" />
    </form>
</body>
</html>
