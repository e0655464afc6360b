<%@ Page Language="C#" Inherits="SolteVex.SiteDataManager.CouponAdd1, SolteVex.Web" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<form id="form1" runat="server">
<asp:Label ID="couponBacth" runat="server"/>
<asp:DropDownList ID="couponProject" runat="server"/>
<asp:Repeater ID="couponMoneys" runat="server"><ItemTemplate><div><%# Eval("Money") %></div></ItemTemplate></asp:Repeater>
<asp:Label ID="noDataTip" runat="server"/>
<cc:CyteNex_TextBox ID="endTime" runat="server"/>
</form>
