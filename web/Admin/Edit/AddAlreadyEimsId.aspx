<%@ Page Language="C#" Inherits="AddAlreadyEimsId, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server"/>
<asp:DropDownList ID="dropdowngrouplist" runat="server"/>
<asp:Label ID="label_companyname" runat="server"/>
<asp:Label ID="label_cratedate" runat="server"/>
<asp:Label ID="label_sitename" runat="server"/>
<asp:Label ID="label_url" runat="server"/>
<asp:Label ID="labele_imsid" runat="server"/>
</form>
