<%@ Page Language="C#" Inherits="WeiXinUploadVoice, SolteVex.Web" %>
<form runat="server">
<asp:FileUpload ID="fileUploadVoice" runat="server"/>
<asp:Button runat="server" OnClick="submit_Click"/>
</form>
