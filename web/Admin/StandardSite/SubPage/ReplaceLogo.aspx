<%@ Page Language="C#" Inherits="SubPage_ReplaceLogo, CyviZa.Toolbox" %>
<script type="text/javascript">var trimImg = { close: function () { parent.location.href = parent.location.href; } };</script>
<script type="text/javascript" src="/Js/jqueryV172.js"></script>
<script type="text/javascript" src="/Js/Jcrop/jquery.Jcrop.min.js"></script>
<link rel="stylesheet" type="text/css" href="/Js/Jcrop/jquery.Jcrop.min.css" />
<form runat="server">
<div id="lblTitle" runat="server">更换Logo</div>
<div id="c_upload_time" runat="server"/>
<asp:Image ID="image_logo" runat="server"/>
<div id="c_before" runat="server">
Logo图片：<asp:FileUpload ID="fileUpload" runat="server"/>
<asp:Button runat="server" Text="上传" OnClick="btnUpload_Click"/>
</div>
<div id="c_later" runat="server">
<p>在图片上拖出要保留的区域</p>
<asp:Button runat="server" Text="保存" OnClick="btnSave_Click"/>
<asp:Button runat="server" Text="返回" OnClick="btnBack_Click"/>
<script type="text/javascript">
    $(function () {
        var w = Math.min(+$('#hidImg_Up_W').val(), 500), h = Math.min(+$('#hidImg_Up_H').val(), 230);
        var fill = function (c) { $('#hidImg_X').val(c.x); $('#hidImg_Y').val(c.y); $('#hidImg_W').val(c.w); $('#hidImg_H').val(c.h); };
        $('#image_logo').css({ width: w, height: h }).Jcrop({ onChange: fill, onSelect: fill });
    });
</script>
</div>
<asp:HiddenField ID="hidImg_X" runat="server"/>
<asp:HiddenField ID="hidImg_Y" runat="server"/>
<asp:HiddenField ID="hidImg_W" runat="server"/>
<asp:HiddenField ID="hidImg_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_H" runat="server"/>
<asp:HiddenField ID="hidImg_Up_W" runat="server"/>
<asp:HiddenField ID="hidIsUpload" runat="server"/>
<asp:HiddenField ID="hidLogoPath" runat="server"/>
<asp:HiddenField ID="hidBackUrl" runat="server"/>
<asp:HiddenField ID="hidIsAtFrame" runat="server"/>
</form>
