<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.Admin_BusinessManger_ArtificiallyCZ, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="Form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<p>充值类型：<asp:RadioButton ID="raMoney" runat="server" GroupName="czType" Text="金额"/>
<asp:RadioButton ID="raIntegral" runat="server" GroupName="czType" Text="积分"/></p>
<p>会员：<asp:TextBox ID="tbName" runat="server"/></p>
<asp:Label ID="lbName" runat="server"/>
<asp:Label ID="lbEmail" runat="server"/>
<asp:Label ID="lbMobile" runat="server"/>
<p>充值数量：<asp:TextBox ID="tbBalance" runat="server"/></p>
<asp:Button ID="btnOk" runat="server" Text="充值" OnClick="submit"/>
<div id="content" runat="server"/>
</form>
