<%@ Page Language="C#" Inherits="WeiXinUploadVideo, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p>缩略图：<asp:FileUpload ID="fileUploadThumb" runat="server"/></p>
<p>视频：<asp:FileUpload ID="fileUploadVideo" runat="server"/></p>
<asp:Button runat="server" Text="上传" OnClick="submit_Click"/>
</form>
