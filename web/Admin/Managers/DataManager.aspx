<%@ Page Language="C#" Inherits="Managers_DataManager, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<div id="detail" runat="server">
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Option: 16 });</script>
</div>
<div id="firstSet" runat="server">请先设置数据库密码</div>
<div id="logindiv" runat="server">
数据库密码：<asp:TextBox ID="inPws" runat="server" TextMode="Password"/>
<asp:Button runat="server" Text="登录" OnClick="loginBtn_Click"/>
</div>
</form>
