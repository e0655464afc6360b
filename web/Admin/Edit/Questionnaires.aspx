<%@ Page Language="C#" Inherits="Admin_Edit_Questionnaires, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="CompanyList" runat="server"/>
<asp:Label ID="lbName" runat="server"/>
<div id="nameTypeTitle" runat="server"/>
<asp:Repeater ID="rptDataStatistical" runat="server" OnItemDataBound="rptDataStatistical_ItemDataBound"><ItemTemplate>
<div><%# Eval("LineNo") %> <%# Eval("NameType") %> <%# Eval("Name") %> <%# Eval("PartiNumber") %></div>
<asp:Repeater ID="rptStatisticalDetails" runat="server"><ItemTemplate><div><%# Eval("Name") %> <%# Eval("AnswerPerson") %> <%# Eval("AnswerPercent") %></div></ItemTemplate></asp:Repeater>
</ItemTemplate></asp:Repeater>
</form>
