<%@ Page Language="C#" Inherits="Admin_StandardSite_SubPage_UploadImages, CyviZa.Toolbox" %>
<form runat="server">
<div id="pnImages" runat="server"/>
<asp:HiddenField ID="hidImages" runat="server"/>
<asp:HiddenField ID="hidIndex" runat="server"/>
</form>
