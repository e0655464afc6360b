<%@ Page Language="C#" Inherits="Admin_VisitSatistics_OpenBaiduStatistics, SolteVex.Web" %>
<form runat="server">
<asp:Button runat="server" OnClick="BtnRegister_Click"/>
<asp:Button runat="server" OnClick="BtnHave_Click"/>
</form>
