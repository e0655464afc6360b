<%@ Page Language="C#" Inherits="CommentEdit, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:Label ID="contentLabel" runat="server"/>
<asp:TextBox ID="tbContent" runat="server"/>
回复内容：<asp:TextBox ID="tbReplyContent" runat="server"/>
<tr id="replyTr" runat="server"/>
<asp:LinkButton ID="lbSubmit" runat="server" Text="回复" OnClick="lbSubmit_Click"/>
</form>
