<%@ Page Language="C#" Inherits="SEOManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:RadioButton ID="RadSetupAllPage" runat="server"/>
<asp:RadioButton ID="RadSetupFirstPage" runat="server"/>
<asp:TextBox ID="tbDescription" runat="server"/>
<asp:TextBox ID="tbKeywords" runat="server"/>
<asp:TextBox ID="tbTitle" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
