<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.Admin_BusinessManger_ArtificiallyCZ, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="Form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:RadioButton ID="raMoney" runat="server"/>
<asp:RadioButton ID="raIntegral" runat="server"/>
<asp:TextBox ID="tbName" runat="server"/>
<asp:Label ID="lbName" runat="server"/>
<asp:Label ID="lbEmail" runat="server"/>
<asp:Label ID="lbMobile" runat="server"/>
<asp:TextBox ID="tbBalance" runat="server"/>
<asp:Button ID="btnOk" runat="server"/>
<div id="content" runat="server"/>
<asp:Button runat="server" OnClick="submit"/>
</form>
