<%@ Page Language="C#" Inherits="CommentEdit, SolteVex.Web" %>
<form id="form1" runat="server">
<asp:Label ID="contentLabel" runat="server"/>
<asp:TextBox ID="tbContent" runat="server"/>
<asp:TextBox ID="tbReplyContent" runat="server"/>
<tr id="replyTr" runat="server"/>
<asp:LinkButton ID="lbSubmit" runat="server" OnClick="lbSubmit_Click"/>
</form>
