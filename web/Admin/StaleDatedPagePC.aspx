<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_StaleDatedPagePC" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>网站已过期</title>
</head>
<body>
    <form id="form1" runat="server">
        <div id="content" runat="server">
            <p><asp:Label ID="labSiteName" runat="server" /> <asp:Label ID="labCompany" runat="server" /></p>
            <p><asp:Label ID="labDevice" runat="server" /></p>
            <p><asp:Label ID="labPastDueHint" runat="server" /></p>
        </div>
    </form>
</body>
</html>
