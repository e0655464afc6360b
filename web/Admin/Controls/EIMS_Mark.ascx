<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_Mark, SolteVex.Web" %>
<asp:CheckBox ID="addWater" runat="server" Text="加水印"/>
<div id="watermarkset" runat="server" style="display:none">
图片选项：<asp:DropDownList ID="ddlMarkImg" runat="server"/>
位置：<asp:DropDownList ID="ddlLocation" runat="server">
<asp:ListItem Value="1">左上</asp:ListItem>
<asp:ListItem Value="2">上中</asp:ListItem>
<asp:ListItem Value="3">右上</asp:ListItem>
<asp:ListItem Value="4">左中</asp:ListItem>
<asp:ListItem Value="5">居中</asp:ListItem>
<asp:ListItem Value="6">右中</asp:ListItem>
<asp:ListItem Value="7">左下</asp:ListItem>
<asp:ListItem Value="8">下中</asp:ListItem>
<asp:ListItem Value="9">右下</asp:ListItem>
</asp:DropDownList>
水印类型：<asp:DropDownList ID="ddlMarkType" runat="server">
<asp:ListItem Value="0">图片水印</asp:ListItem>
<asp:ListItem Value="1">文字水印</asp:ListItem>
</asp:DropDownList>
<div id="imageMark" runat="server" style="display:none">
透明度：<asp:DropDownList ID="ddlTransparency" runat="server">
<asp:ListItem Value="0">0</asp:ListItem>
<asp:ListItem Value="0.2">0.2</asp:ListItem>
<asp:ListItem Value="0.4">0.4</asp:ListItem>
<asp:ListItem Value="0.6">0.6</asp:ListItem>
<asp:ListItem Value="0.8">0.8</asp:ListItem>
</asp:DropDownList>
水印图片：<asp:FileUpload ID="fuMarkImgPath" runat="server"/>
</div>
<div id="textMark" runat="server" style="display:none">
文字：<asp:TextBox ID="txtContent" runat="server"/>
字体：<asp:DropDownList ID="ddlFontType" runat="server"/>
颜色：<asp:DropDownList ID="ddlMultiColor" runat="server"/>
字号：<asp:TextBox ID="txtFontSize" runat="server"/>
<asp:CheckBox ID="cbxIsBold" runat="server" Text="粗体"/>
透明度：<asp:DropDownList ID="ddlFontMark" runat="server">
<asp:ListItem Value="0">0</asp:ListItem>
<asp:ListItem Value="0.2">0.2</asp:ListItem>
<asp:ListItem Value="0.4">0.4</asp:ListItem>
<asp:ListItem Value="0.6">0.6</asp:ListItem>
<asp:ListItem Value="0.8">0.8</asp:ListItem>
</asp:DropDownList>
</div>
</div>
