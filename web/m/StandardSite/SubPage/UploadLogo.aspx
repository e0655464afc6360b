<%@ Page Language="C#" Inherits="m_StandardSite_SubPage_UploadLogo, CyviZa.Toolbox" %>
<form runat="server">
Logo图片：<asp:FileUpload ID="fuImg" runat="server"/>
<asp:HiddenField ID="hfImg" runat="server"/>
<asp:HiddenField ID="hfIsUpload" runat="server"/>
<asp:HiddenField ID="hfMSg" runat="server"/>
<asp:HiddenField ID="hidImg_X" runat="server"/>
<asp:HiddenField ID="hidImg_Y" runat="server"/>
<asp:HiddenField ID="hidImg_W" runat="server"/>
<asp:HiddenField ID="hidImg_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_W" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="btnUP_Click"/>
<asp:Button runat="server" Text="保存" OnClick="btnSave_Click"/>
<asp:Button runat="server" Text="放弃修改" OnClick="btnCance_Click"/>
</form>
