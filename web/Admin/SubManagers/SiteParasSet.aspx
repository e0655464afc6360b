<%@ Page Language="C#" Inherits="Admin_SubManagers_SiteParasSet, SolteVex.Web" %>
<form runat="server">
<asp:CheckBox ID="openshut" runat="server" Text="隐藏快捷服务"/>
<asp:Button runat="server" Text="保存" OnClick="saveData_Click"/>
</form>
