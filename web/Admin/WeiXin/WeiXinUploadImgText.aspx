<%@ Page Language="C#" Inherits="WeiXinUploadImgText, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<div id="media_top_img" runat="server"/>
<div id="media_title" runat="server"/>
<asp:Repeater ID="media_repeaterow" runat="server"><ItemTemplate><div><%# Eval("Title") %></div></ItemTemplate></asp:Repeater>
<table id="imgTextRows"><tr><th>标题</th><th>图片文件名</th><th>描述</th></tr></table>
<input type="button" value="添加一条图文" onclick="ImgText.AddRow('imgTextRows')"/>
<textarea id="media_content" runat="server" style="display:none"></textarea>
<asp:Button runat="server" Text="保存" OnClientClick="return ImgText.Save('imgTextRows', 'media_content')" OnClick="confirm_Click"/>
</form>
<script type="text/javascript">ImgText.Load('imgTextRows', 'media_content');</script>
