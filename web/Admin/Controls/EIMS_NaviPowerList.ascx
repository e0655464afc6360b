<%@ Control Language="C#" Inherits="EIMS_NaviPowerList, SolteVex.Web" %>
<asp:CheckBox ID="title" runat="server"/>
<img id="imageBtn" runat="server"/>
<asp:CheckBox ID="counter_1" runat="server"/>
<asp:CheckBox ID="counter_2" runat="server"/>
<div id="navipowertype_p" runat="server"/>
<asp:CheckBoxList ID="type" runat="server"/>
