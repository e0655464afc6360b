<%@ Page Language="C#" Inherits="Admin_WeiXin_WeiXinUploadImgText, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p><a href="WeiXinUploadImgText.aspx">添加图文</a> 共 <span id="page_rowCount" runat="server"/> 条，<span id="page_totallPage" runat="server"/> 页</p>
<asp:Repeater ID="imgtext_left" runat="server" OnItemDataBound="imgtext_left_ItemDataBound"><ItemTemplate>
<div class="imgtext"><b><%# Eval("Title") %></b>
<a href="WeiXinUploadImgText.aspx?op=edit&amp;Id=<%# Eval("ID") %>">编辑</a>
<a href="WeiXinManagerImgText.aspx?op=del&amp;id=<%# Eval("ID") %>" onclick="return confirm('确定删除此图文吗？')">删除</a>
<asp:Repeater runat="server"><ItemTemplate><div><%# Eval("Title") %></div></ItemTemplate></asp:Repeater>
</div>
</ItemTemplate></asp:Repeater>
</form>
