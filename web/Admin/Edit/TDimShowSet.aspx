<%@ Page Language="C#" Inherits="Admin_Edit_TDimShowSet, SolteVex.Web" %>
<form id="Form1" runat="server">
<asp:CheckBox ID="chkAPPAndroid" runat="server"/>
<asp:CheckBox ID="chkAPPIOS" runat="server"/>
<asp:CheckBox ID="chkMobile" runat="server"/>
<asp:CheckBox ID="chkWeiXin" runat="server"/>
<asp:DropDownList ID="dropAPPAndLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList ID="dropAPPIOSLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList ID="dropMobileLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList ID="dropWeiXinLevel" runat="server">
<asp:ListItem Value="1">距左</asp:ListItem>
<asp:ListItem Value="2">距右</asp:ListItem>
</asp:DropDownList>
<asp:FileUpload ID="eHead_Upload" runat="server"/>
<asp:TextBox ID="txtAPPAndLevel" runat="server"/>
<asp:TextBox ID="txtAPPAndVertical" runat="server"/>
<asp:TextBox ID="txtAPPAndWelcome" runat="server"/>
<asp:TextBox ID="txtAPPIOSLevel" runat="server"/>
<asp:TextBox ID="txtAPPIOSVertical" runat="server"/>
<asp:TextBox ID="txtAPPIOSWelcome" runat="server"/>
<asp:TextBox ID="txtMobileLevel" runat="server"/>
<asp:TextBox ID="txtMobileVertical" runat="server"/>
<asp:TextBox ID="txtMobileWelcome" runat="server"/>
<asp:TextBox ID="txtWeiXinLevel" runat="server"/>
<asp:TextBox ID="txtWeiXinVertical" runat="server"/>
<asp:TextBox ID="txtWeiXinWelcome" runat="server"/>
<asp:Button runat="server" OnClick="submit_Click"/>
<asp:Button runat="server" OnClick="submitTdim_Click"/>
</form>
