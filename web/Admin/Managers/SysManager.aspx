<%@ Page Language="C#" Inherits="Managers_SysManager, SolteVex.Web" %>
<form runat="server">
<p>网站名称：<input type="text" id="tbSiteName" runat="server"/></p>
<p>网站域名：<input type="text" id="tbSiteUrl" runat="server"/></p>
<p>手机网站域名：<input type="text" id="tbMobileSiteUrl" runat="server"/></p>
<p>网站ICP号码：<input type="text" id="tbIcpNum" runat="server"/></p>
<p>公司名称：<input type="text" id="tbCompanyName" runat="server"/></p>
<p>公司简称：<input type="text" id="tbShortCompanyName" runat="server"/></p>
<p>行业：<asp:DropDownList ID="ddlIndustry" runat="server"/></p>
<p>联系电话：<input type="text" id="tbTelephone" runat="server"/></p>
<p>传真号码：<input type="text" id="tbFax" runat="server"/></p>
<p>邮编：<input type="text" id="tbPostCode" runat="server"/></p>
<p>公司地址：<input type="text" id="tbAddress" runat="server"/></p>
<input type="hidden" id="hdAreaId" runat="server"/>
<input type="hidden" id="hdCityId" runat="server"/>
<input type="hidden" id="hdProvinceId" runat="server"/>
<p><asp:Button runat="server" Text="修改" OnClick="lbSubmit_Click"/></p>
</form>
