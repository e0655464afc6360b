<%@ Page Language="C#" Inherits="InnerLetterSend1, SolteVex.Web" %>
<form runat="server">
<textarea id="msgContent" runat="server"/>
<input type="hidden" id="receiveType" runat="server"/>
<asp:TextBox ID="receiver" runat="server"/>
<input type="hidden" id="saveIds" runat="server"/>
<asp:DropDownList ID="selectUsers" runat="server">
<asp:ListItem Value="0">所有会员</asp:ListItem>
<asp:ListItem Value="1">指定会员</asp:ListItem>
<asp:ListItem Value="2">会员组</asp:ListItem>
</asp:DropDownList>
<asp:DropDownList ID="selecttemplate" runat="server" OnSelectedIndexChanged="selecttemplate_SelectedIndexChanged" AutoPostBack="true"/>
<asp:TextBox ID="title" runat="server"/>
<asp:Button runat="server" OnClick="submit"/>
</form>
