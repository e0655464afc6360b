<%@ Page Language="C#" Inherits="Admin_BusinessManger_PayWaySet, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:HiddenField ID="hdLoadError" runat="server"/>
<div id="template1" runat="server">
<table>
<tr id="tbAccount" runat="server"><td><div id="lbAccount" runat="server"/></td><td><asp:TextBox ID="account" runat="server"/></td></tr>
<tr><td><div id="lbPID" runat="server"/></td><td><asp:TextBox ID="pidNo" runat="server"/></td></tr>
<tr><td><div id="lbKey" runat="server"/></td><td><asp:TextBox ID="keyNo" runat="server"/></td></tr>
<tr id="tdCurrencyCode" runat="server"><td>币种：</td><td>
<asp:DropDownList ID="currencyCode" runat="server">
<asp:ListItem Value=""></asp:ListItem>
<asp:ListItem Value="USD">USD</asp:ListItem>
<asp:ListItem Value="CNY">CNY</asp:ListItem>
<asp:ListItem Value="EUR">EUR</asp:ListItem>
<asp:ListItem Value="GBP">GBP</asp:ListItem>
<asp:ListItem Value="HKD">HKD</asp:ListItem>
<asp:ListItem Value="JPY">JPY</asp:ListItem>
<asp:ListItem Value="AUD">AUD</asp:ListItem>
<asp:ListItem Value="CAD">CAD</asp:ListItem>
</asp:DropDownList>
</td></tr>
</table>
<div id="warningtip" runat="server"/>
</div>
<div id="template2" runat="server">
<p>商户账号：<asp:TextBox ID="icbcAccount" runat="server"/></p>
<p>商户代码：<asp:TextBox ID="icbcCode" runat="server"/></p>
<p>公共证书：<asp:FileUpload ID="icbcPublicCert" runat="server"/></p>
<p>商户证书：<asp:FileUpload ID="icbcPrivateCert" runat="server"/></p>
<p>证书密钥：<asp:FileUpload ID="icbcFileKey" runat="server"/></p>
<p>商户密钥：<asp:TextBox ID="icbcCharKey" runat="server"/></p>
</div>
<asp:Button ID="btnOk" runat="server" Text="确定" OnClick="submit"/>
</form>
