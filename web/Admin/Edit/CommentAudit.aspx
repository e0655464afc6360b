<%@ Page Language="C#" Inherits="CommentAudit, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:RadioButton ID="radNOPass" runat="server"/>
<asp:RadioButton ID="radPass" runat="server"/>
<asp:TextBox ID="txtAuditComment" runat="server"/>
<asp:Button runat="server" OnClick="lnkbtnSubmit_Click"/>
</form>
