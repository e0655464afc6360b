<%@ Page Language="C#" Inherits="CommentAudit, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p>审核结果：<asp:RadioButton ID="radNOPass" runat="server" GroupName="audit" Text="未通过"/>
<asp:RadioButton ID="radPass" runat="server" GroupName="audit" Text="通过"/></p>
<p>审核意见：<asp:TextBox ID="txtAuditComment" runat="server"/></p>
<asp:Button runat="server" Text="提交" OnClick="lnkbtnSubmit_Click"/>
</form>
