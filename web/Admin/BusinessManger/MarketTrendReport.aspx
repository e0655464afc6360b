<%@ Page Language="C#" Inherits="MarketTrendReport, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:DropDownList ID="deviceYearType" runat="server"/>
<asp:DropDownList ID="deviceMonthType" runat="server"/>
<div id="content" runat="server"/>
</form>
