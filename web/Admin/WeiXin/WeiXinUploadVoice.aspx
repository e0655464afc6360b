<%@ Page Language="C#" Inherits="WeiXinUploadVoice, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
语音：<asp:FileUpload ID="fileUploadVoice" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="submit_Click"/>
</form>
