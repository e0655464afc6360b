<%@ Page Language="C#" AutoEventWireup="true" Inherits="Error" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>错误</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="labTip" runat="server" /></p>
        <p><asp:Label ID="labErrorSource" runat="server" /></p>
    </form>
</body>
</html>
