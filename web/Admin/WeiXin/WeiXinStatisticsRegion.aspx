<%@ Page Language="C#" Inherits="WeiXinStatisticsRegion, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="fieldsProvinces" runat="server"/>
</form>
