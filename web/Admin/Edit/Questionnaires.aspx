<%@ Page Language="C#" Inherits="Admin_Edit_Questionnaires, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="CompanyList" runat="server"/>
<asp:Label ID="lbName" runat="server"/>
<div id="nameTypeTitle" runat="server"/>
<asp:Repeater ID="rptDataStatistical" runat="server" OnItemDataBound="rptDataStatistical_ItemDataBound"/>
</form>
