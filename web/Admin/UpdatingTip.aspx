<%@ Page Language="C#" AutoEventWireup="true" Inherits="Admin_UpdatingTip" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>网站升级中</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label ID="label_tip" runat="server" Text="网站正在升级，请稍候……" /></p>
    </form>
</body>
</html>
