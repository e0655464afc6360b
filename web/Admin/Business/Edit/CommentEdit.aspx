<%@ Page Language="C#" Inherits="CommentEdit1, SolteVex.Web" %>
<form runat="server">
<div id="commentImages" runat="server"/>
<asp:Label ID="contentLabel" runat="server"/>
<asp:TextBox ID="tbContent" runat="server"/>
<asp:TextBox ID="tbReplyContent" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
