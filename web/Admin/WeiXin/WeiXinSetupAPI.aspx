<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinSetupAPI, SolteVex.Web" %>
<form runat="server">
<div id="step1" runat="server">微信API设置：第一步</div>
<div id="tableStep1" runat="server">
<p>*微信账号：<input type="text" id="tbWeiXinName" runat="server"/></p>
<p>*微信 Token：<asp:TextBox ID="tbWeiXinToKen" runat="server"/></p>
<p>微信账户类型：<asp:RadioButton ID="radServer" runat="server" GroupName="apiMode" Text="服务号"/>
<asp:RadioButton ID="radSubscribe" runat="server" GroupName="apiMode" Text="订阅号"/></p>
</div>
<div id="step2" runat="server">微信API设置：第二步</div>
<div id="step2Tip" runat="server"/>
<div id="tableStep2" runat="server">
<p>APP ID：<asp:TextBox ID="tbWeiXinAppId" runat="server"/></p>
<p>APP 密钥：<asp:TextBox ID="tbWeiXinAppSecret" runat="server"/></p>
</div>
<p><asp:Button ID="btnSubmit" runat="server" Text="下一步" OnClick="lbSubmit_Click"/>
<asp:Button ID="btnEdit" runat="server" Text="修改" OnClick="lbEdit_Click"/></p>
</form>
