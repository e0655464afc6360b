<%@ Page Language="C#" Inherits="Admin_StandardSite_SiteView, CyviZa.Toolbox" %>
<form runat="server">
<iframe id="iframeWeb" runat="server"/>
<div id="e_released" runat="server"/>
<img id="imgQrCodeMobil" runat="server"/>
<img id="imgQrCodeWechart" runat="server"/>
<div id="qrCodeWechartTxt" runat="server"/>
<img id="imgQrCodeAndroid" runat="server"/>
<img id="imgQrCodeIOS" runat="server"/>
<asp:HiddenField ID="HidFile" runat="server"/>
<asp:HiddenField ID="hidAction" runat="server"/>
<asp:HiddenField ID="hidSiteId" runat="server"/>
<asp:HiddenField ID="hidTempUrl" runat="server"/>
<asp:HiddenField ID="hidIsAllPage" runat="server"/>
<asp:HiddenField ID="hidIsDesign" runat="server"/>
<asp:HiddenField ID="hidIsRelease" runat="server"/>
<asp:HiddenField ID="hidIsReleased" runat="server"/>
<asp:HiddenField ID="hidMtType" runat="server"/>
<asp:HiddenField ID="hidPCStatus" runat="server"/>
<asp:HiddenField ID="hidMobStatus" runat="server"/>
<asp:HiddenField ID="hidWeCharStatus" runat="server"/>
<asp:HiddenField ID="hidAppStatus" runat="server"/>
<asp:HiddenField ID="hidAppId" runat="server"/>
<asp:HiddenField ID="hidWxId" runat="server"/>
</form>
