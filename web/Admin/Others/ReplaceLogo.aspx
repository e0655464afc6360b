<%@ Page Language="C#" Inherits="Admin_Others_ReplaceLogo, SolteVex.Web" %>
<script type="text/javascript">var trimImg = { close: function () { parent.location.href = parent.location.href; } };</script>
<form runat="server">
<asp:Image ID="image_logo" runat="server"/>
<div id="c_upload_time" runat="server"/>
<div id="c_before" runat="server">Logo图片：<asp:FileUpload ID="fileUpload" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="btnUpload_Click"/></div>
<div id="c_later" runat="server"><asp:Button runat="server" Text="返回编辑" OnClick="btnBack_Click"/></div>
<asp:Button runat="server" Text="保存" OnClick="btnSave_Click"/>
<input type="hidden" id="hidImg_H" runat="server"/>
<input type="hidden" id="hidImg_Up_H" runat="server"/>
<input type="hidden" id="hidImg_Up_W" runat="server"/>
<input type="hidden" id="hidImg_W" runat="server"/>
<input type="hidden" id="hidImg_X" runat="server"/>
<input type="hidden" id="hidImg_Y" runat="server"/>
<input type="hidden" id="hidIsUpload" runat="server"/>
<input type="hidden" id="hidLogoPath" runat="server"/>
</form>
