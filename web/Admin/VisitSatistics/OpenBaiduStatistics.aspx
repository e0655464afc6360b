<%@ Page Language="C#" Inherits="Admin_VisitSatistics_OpenBaiduStatistics, SolteVex.Web" %>
<form runat="server">
<asp:Button runat="server" Text="注册统计账号" OnClick="BtnRegister_Click"/>
<asp:Button runat="server" Text="已有账号，登录" OnClick="BtnHave_Click"/>
</form>
