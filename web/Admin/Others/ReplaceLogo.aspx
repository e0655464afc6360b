<%@ Page Language="C#" Inherits="Admin_Others_ReplaceLogo, SolteVex.Web" %>
<form runat="server">
<div id="c_before" runat="server"/>
<div id="c_later" runat="server"/>
<div id="c_upload_time" runat="server"/>
<asp:FileUpload ID="fileUpload" runat="server"/>
<input type="hidden" id="hidImg_H" runat="server"/>
<input type="hidden" id="hidImg_Up_H" runat="server"/>
<input type="hidden" id="hidImg_Up_W" runat="server"/>
<input type="hidden" id="hidImg_W" runat="server"/>
<input type="hidden" id="hidImg_X" runat="server"/>
<input type="hidden" id="hidImg_Y" runat="server"/>
<input type="hidden" id="hidIsUpload" runat="server"/>
<input type="hidden" id="hidLogoPath" runat="server"/>
<asp:Image ID="image_logo" runat="server"/>
<asp:Button runat="server" OnClick="btnUpload_Click"/>
<asp:Button runat="server" OnClick="btnSave_Click"/>
<asp:Button runat="server" OnClick="btnBack_Click"/>
</form>
