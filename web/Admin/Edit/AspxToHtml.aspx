<%@ Page Language="C#" Inherits="Admin_Edit_AspxToHtml, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<div id="runToHtml" runat="server"/>
<div id="divSaveDirectory" runat="server"/>
<input type="text" id="NavigateId" runat="server"/>
<asp:Button ID="bt_Submit" runat="server" OnClick="bt_Submit_Click"/>
<div id="stopToHtml" runat="server"/>
<asp:Button ID="yesButton" runat="server" OnClick="yesButton_Click"/>
<asp:Button ID="noButton" runat="server" OnClick="noButton_Click"/>
</form>
