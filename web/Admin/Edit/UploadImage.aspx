<%@ Page Language="C#" Inherits="Admin_Edit_UploadImage, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
图片：<asp:FileUpload ID="fUpload" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="btUpLoad_Click"/>
</form>
