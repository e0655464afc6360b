<%@ Page Language="C#" Inherits="SubPage_ReplaceBanner, CyviZa.Toolbox" %>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<div id="c_upload_time" runat="server"/>
<asp:Image ID="image_logo" runat="server"/>
<asp:Button ID="btnUpload" runat="server" OnClick="btnUpload_Click"/>
<asp:FileUpload ID="fileUpload" runat="server"/>
<div id="c_before" runat="server"/>
<asp:Button ID="btnOK" runat="server" OnClick="btnOK_Click"/>
<asp:Button ID="btnSave" runat="server" OnClick="btnSave_Click"/>
<asp:Button ID="btnBack" runat="server" OnClick="btnBack_Click"/>
<div id="c_later" runat="server"/>
<asp:HiddenField ID="hidImg_X" runat="server"/>
<asp:HiddenField ID="hidImg_Y" runat="server"/>
<asp:HiddenField ID="hidImg_W" runat="server"/>
<asp:HiddenField ID="hidImg_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_W" runat="server"/>
<asp:HiddenField ID="hidIsUpload" runat="server"/>
<input type="hidden" id="hidLoadWidth" runat="server"/>
<input type="hidden" id="hidLoadHeight" runat="server"/>
<asp:HiddenField ID="hidPath" runat="server"/>
</form>
