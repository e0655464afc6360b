<%@ Page Language="C#" Inherits="_DataMobileManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="detail" runat="server"/>
</form>
