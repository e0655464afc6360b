<%@ Page Language="C#" Inherits="Admin_StandardSite_SubPage_ReplaceImages, CyviZa.Toolbox" %>
<script type="text/javascript">function closeWindow() { parent.location.href = parent.location.href; }</script>
<form runat="server">
<asp:Image ID="ImgBackground" runat="server"/>
图片：<asp:FileUpload ID="fileUpload" runat="server"/>
<asp:HiddenField ID="hidImageurl" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="lbtnUpload_Click"/>
<asp:Button runat="server" Text="下载" OnClick="lbDownload_Click"/>
</form>
