<%@ Page Language="C#" Inherits="InnerLetterSend1, SolteVex.Web" %>
<form runat="server">
<p>模板：<asp:DropDownList ID="selecttemplate" runat="server" OnSelectedIndexChanged="selecttemplate_SelectedIndexChanged" AutoPostBack="true"/></p>
<p>标题：<asp:TextBox ID="title" runat="server"/></p>
<p>内容：<textarea id="msgContent" runat="server"/></p>
<input type="hidden" id="receiveType" runat="server"/>
<p>接收会员：<asp:DropDownList ID="selectUsers" runat="server">
<asp:ListItem Value="0">所有会员</asp:ListItem>
<asp:ListItem Value="1">指定会员</asp:ListItem>
<asp:ListItem Value="2">会员组</asp:ListItem>
</asp:DropDownList>
<asp:TextBox ID="receiver" runat="server"/></p>
<input type="hidden" id="saveIds" runat="server"/>
<p><asp:Button runat="server" Text="发送" OnClick="submit"/></p>
</form>
