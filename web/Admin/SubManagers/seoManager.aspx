<%@ Page Language="C#" Inherits="SEOManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<p>SEO设置目标：<asp:RadioButton ID="RadSetupFirstPage" runat="server" GroupName="setupPage" Text="首页"/>
<asp:RadioButton ID="RadSetupAllPage" runat="server" GroupName="setupPage" Text="整站"/></p>
<p>页面Title：<asp:TextBox ID="tbTitle" runat="server"/></p>
<p>页面KeyWords：<asp:TextBox ID="tbKeywords" runat="server"/></p>
<p>页面Desc：<asp:TextBox ID="tbDescription" runat="server"/></p>
<p><asp:Button runat="server" Text="修改" OnClick="lbSubmit_Click"/></p>
</form>
