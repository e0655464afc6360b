<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinSetupAPI, SolteVex.Web" %>
<form runat="server">
<asp:Button ID="btnEdit" runat="server"/>
<asp:Button ID="btnSubmit" runat="server"/>
<asp:RadioButton ID="radServer" runat="server"/>
<asp:RadioButton ID="radSubscribe" runat="server"/>
<div id="step1" runat="server"/>
<div id="step2" runat="server"/>
<div id="step2Tip" runat="server"/>
<div id="tableStep1" runat="server"/>
<div id="tableStep2" runat="server"/>
<asp:TextBox ID="tbWeiXinAppId" runat="server"/>
<asp:TextBox ID="tbWeiXinAppSecret" runat="server"/>
<input type="text" id="tbWeiXinName" runat="server"/>
<asp:TextBox ID="tbWeiXinToKen" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
<asp:Button runat="server" OnClick="lbEdit_Click"/>
</form>
