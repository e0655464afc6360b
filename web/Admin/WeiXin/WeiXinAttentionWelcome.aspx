<%@ Page Language="C#" Inherits="WeiXinAttentionWelcome, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_TextEditor.ascx" TagPrefix="uc" TagName="EIMS_TextEditor" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
微信关注欢迎语：<uc:EIMS_TextEditor ID="TextEditor1" runat="server"/>
<asp:Button runat="server" Text="保存" OnClick="Submit_Click"/>
</form>
