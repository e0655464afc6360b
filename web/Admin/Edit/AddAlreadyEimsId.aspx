<%@ Page Language="C#" Inherits="AddAlreadyEimsId, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server">
<p>公司名称：<asp:Label ID="label_companyname" runat="server"/></p>
<p>网站名称：<asp:Label ID="label_sitename" runat="server"/></p>
<p>网址：<asp:Label ID="label_url" runat="server"/></p>
<p>犀牛账号：<asp:Label ID="labele_imsid" runat="server"/></p>
<p>创建时间：<asp:Label ID="label_cratedate" runat="server"/></p>
<p>管理员用户组：<asp:DropDownList ID="dropdowngrouplist" runat="server"/></p>
</div>
</form>
