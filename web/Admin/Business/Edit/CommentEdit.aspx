<%@ Page Language="C#" Inherits="CommentEdit1, SolteVex.Web" %>
<form runat="server">
<div id="commentImages" runat="server"/>
<asp:Label ID="contentLabel" runat="server"/>
<asp:TextBox ID="tbContent" runat="server"/>
回复内容：<asp:TextBox ID="tbReplyContent" runat="server"/>
<asp:Button runat="server" Text="回复" OnClick="lbSubmit_Click"/>
</form>
