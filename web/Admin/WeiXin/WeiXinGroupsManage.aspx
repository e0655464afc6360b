<%@ Page Language="C#" Inherits="WeiXinGroupsManage, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
</form>
