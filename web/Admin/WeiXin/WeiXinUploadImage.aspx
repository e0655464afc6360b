<%@ Page Language="C#" Inherits="WeiXinUploadImage, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
图片：<asp:FileUpload ID="fileUploadImage" runat="server"/>
<asp:Button ID="submit" runat="server" Text="上传" OnClick="submit_Click"/>
</form>
