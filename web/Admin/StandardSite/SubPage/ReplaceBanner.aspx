<%@ Page Language="C#" Inherits="SubPage_ReplaceBanner, CyviZa.Toolbox" %>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<div id="c_upload_time" runat="server"/>
<asp:Image ID="image_logo" runat="server"/>
<div id="c_before" runat="server">
图片：<asp:FileUpload ID="fileUpload" runat="server"/>
<asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click"/>
</div>
<div id="c_later" runat="server">
<asp:Button ID="btnOK" runat="server" Text="确定" OnClick="btnOK_Click"/>
<asp:Button ID="btnSave" runat="server" Text="保存" OnClick="btnSave_Click"/>
<asp:Button ID="btnBack" runat="server" Text="返回" OnClick="btnBack_Click"/>
</div>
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
