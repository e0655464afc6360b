<%@ Page Language="C#" Inherits="WeiXinUploadVideo, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:FileUpload ID="fileUploadThumb" runat="server"/>
<asp:FileUpload ID="fileUploadVideo" runat="server"/>
<asp:Button runat="server" OnClick="submit_Click"/>
</form>
