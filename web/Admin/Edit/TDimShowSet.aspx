<%@ Page Language="C#" Inherits="Admin_Edit_TDimShowSet, SolteVex.Web" %>
<form id="Form1" runat="server">
<p><asp:CheckBox ID="chkMobile" runat="server" Text="手机云网站二维码"/>
<asp:DropDownList ID="dropMobileLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
距离：<asp:TextBox ID="txtMobileLevel" runat="server"/>
距顶距离：<asp:TextBox ID="txtMobileVertical" runat="server"/>
欢迎语：<asp:TextBox ID="txtMobileWelcome" runat="server"/></p>
<p><asp:CheckBox ID="chkWeiXin" runat="server" Text="微信关注二维码"/>
<asp:DropDownList ID="dropWeiXinLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
距离：<asp:TextBox ID="txtWeiXinLevel" runat="server"/>
距顶距离：<asp:TextBox ID="txtWeiXinVertical" runat="server"/>
欢迎语：<asp:TextBox ID="txtWeiXinWelcome" runat="server"/></p>
<p><asp:CheckBox ID="chkAPPAndroid" runat="server" Text="APP下载安装二维码(Android)"/>
<asp:DropDownList ID="dropAPPAndLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
距离：<asp:TextBox ID="txtAPPAndLevel" runat="server"/>
距顶距离：<asp:TextBox ID="txtAPPAndVertical" runat="server"/>
欢迎语：<asp:TextBox ID="txtAPPAndWelcome" runat="server"/></p>
<p><asp:CheckBox ID="chkAPPIOS" runat="server" Text="APP下载安装二维码(IOS)"/>
<asp:DropDownList ID="dropAPPIOSLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
距离：<asp:TextBox ID="txtAPPIOSLevel" runat="server"/>
距顶距离：<asp:TextBox ID="txtAPPIOSVertical" runat="server"/>
欢迎语：<asp:TextBox ID="txtAPPIOSWelcome" runat="server"/></p>
<p><asp:Button runat="server" Text="保存" OnClick="submit_Click"/></p>
<p>微信订阅号关注二维码：<asp:FileUpload ID="eHead_Upload" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="submitTdim_Click"/></p>
</form>
