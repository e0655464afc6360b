<%@ Page Language="C#" Inherits="WeiXinAttentionWelcome, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_TextEditor.ascx" TagPrefix="uc" TagName="EIMS_TextEditor" %>
<head runat="server"></head>
<form runat="server">
<uc:EIMS_TextEditor ID="TextEditor1" runat="server"/>
<asp:Button runat="server" Text="保存" OnClick="Submit_Click"/>
</form>
