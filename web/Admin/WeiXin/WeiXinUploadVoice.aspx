<%@ Page Language="C#" Inherits="WeiXinUploadVoice, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:FileUpload ID="fileUploadVoice" runat="server"/>
<asp:Button runat="server" OnClick="submit_Click"/>
</form>
