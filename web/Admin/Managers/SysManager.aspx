<%@ Page Language="C#" Inherits="Managers_SysManager, SolteVex.Web" %>
<form runat="server">
<asp:DropDownList ID="ddlIndustry" runat="server"/>
<input type="hidden" id="hdAreaId" runat="server"/>
<input type="hidden" id="hdCityId" runat="server"/>
<input type="hidden" id="hdProvinceId" runat="server"/>
<input type="text" id="tbAddress" runat="server"/>
<input type="text" id="tbCompanyName" runat="server"/>
<input type="text" id="tbFax" runat="server"/>
<input type="text" id="tbIcpNum" runat="server"/>
<input type="text" id="tbMobileSiteUrl" runat="server"/>
<input type="text" id="tbPostCode" runat="server"/>
<input type="text" id="tbShortCompanyName" runat="server"/>
<input type="text" id="tbSiteName" runat="server"/>
<input type="text" id="tbSiteUrl" runat="server"/>
<input type="text" id="tbTelephone" runat="server"/>
<asp:Button runat="server" OnClick="lbSubmit_Click"/>
</form>
