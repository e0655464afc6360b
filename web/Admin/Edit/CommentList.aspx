<%@ Page Language="C#" Inherits="Admin_Edit_CommentList, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<div id="OneLineTip" runat="server"/>
<input type="text" id="contentName" runat="server"/>
<asp:DropDownList ID="fieldList" runat="server"/>
<asp:Label ID="lbTitle" runat="server"/>
</form>
