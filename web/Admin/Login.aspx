<%@ Page Language="C#" AutoEventWireup="true" Inherits="AdminLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>网站管理后台登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <p>用户名：<asp:TextBox ID="tbUserName" runat="server" /></p>
            <p>密　码：<asp:TextBox ID="tbPassword" runat="server" TextMode="Password" /></p>
            <p>验证码：<asp:TextBox ID="tbCheckCode" runat="server" MaxLength="4" />
                <img src="CheckCode.aspx" alt="验证码" onclick="this.src='CheckCode.aspx?'+Math.random()" /></p>
            <p><asp:ImageButton runat="server" ImageUrl="Images/login.gif" AlternateText="登录" OnClick="btnLogin_Click1" /></p>
        </div>
    </form>
</body>
</html>
