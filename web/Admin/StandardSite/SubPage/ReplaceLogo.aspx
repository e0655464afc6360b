<%@ Page Language="C#" Inherits="SubPage_ReplaceLogo, CyviZa.Toolbox" %>
<script type="text/javascript">var trimImg = { close: function () { parent.location.href = parent.location.href; } };</script>
<form runat="server">
<div id="lblTitle" runat="server"/>
<div id="c_upload_time" runat="server"/>
<asp:Image ID="image_logo" runat="server"/>
<asp:FileUpload ID="fileUpload" runat="server"/>
<div id="c_before" runat="server"/>
<div id="c_later" runat="server"/>
<asp:HiddenField ID="hidImg_X" runat="server"/>
<asp:HiddenField ID="hidImg_Y" runat="server"/>
<asp:HiddenField ID="hidImg_W" runat="server"/>
<asp:HiddenField ID="hidImg_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_W" runat="server"/>
<asp:HiddenField ID="hidIsUpload" runat="server"/>
<asp:HiddenField ID="hidLogoPath" runat="server"/>
<asp:HiddenField ID="hidBackUrl" runat="server"/>
<asp:HiddenField ID="hidIsAtFrame" runat="server"/>
<asp:Button runat="server" OnClick="btnUpload_Click"/>
<asp:Button runat="server" OnClick="btnSave_Click"/>
<asp:Button runat="server" OnClick="btnBack_Click"/>
</form>
