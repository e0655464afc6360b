<%@ Page Language="C#" Inherits="Admin_Edit_AspxToHtml, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<div id="runToHtml" runat="server">
<div id="divSaveDirectory" runat="server">静态目录名称：<input type="text" id="NavigateId" runat="server"/></div>
<asp:Button ID="bt_Submit" runat="server" Text="开启静态化" OnClick="bt_Submit_Click"/>
</div>
<div id="stopToHtml" runat="server">关闭静态化：
<asp:Button ID="yesButton" runat="server" Text="删除已生成页面" OnClick="yesButton_Click"/>
<asp:Button ID="noButton" runat="server" Text="保留已生成页面" OnClick="noButton_Click"/>
</div>
</form>
