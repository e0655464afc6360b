<%@ Page Language="C#" Inherits="Admin_SubManagers_SiteParasSet, SolteVex.Web" %>
<form runat="server">
<asp:CheckBox ID="openshut" runat="server"/>
<asp:Button runat="server" OnClick="saveData_Click"/>
</form>
