<%@ Page Language="C#" Inherits="Admin_StandardSite_SubPage_SiteBackup, CyviZa.Toolbox" %>
<form runat="server">
<asp:TextBox ID="tbBackupName" runat="server"/>
<asp:HiddenField ID="selValue" runat="server"/>
<asp:Button runat="server" OnClick="btnBackup_Click"/>
<asp:Button runat="server" OnClick="btnReset_Click"/>
</form>
