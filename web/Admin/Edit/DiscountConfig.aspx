<%@ Page Language="C#" Inherits="DiscountConfig, SolteVex.Web" %>
<form id="form1" runat="server">
<div id="warningtitle" runat="server"/>
<div id="divDiscount" runat="server">
<asp:GridView ID="discountlist" runat="server" OnRowDataBound="discountlist_RowDataBound"/>
<div id="datalist" runat="server"/>
</div>
<div id="divVirtualData" runat="server">
虚拟栏目：<asp:DropDownList ID="tdNavi" runat="server"/>
<asp:DropDownList ID="tdTypeId" runat="server" style="display:none"/>
</div>
</form>
