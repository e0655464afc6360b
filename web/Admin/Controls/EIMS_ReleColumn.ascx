<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_ReleColumn, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<div id="btnSelect" runat="server">选择</div>
<td id="tdOrder" runat="server"/>
<td id="tableOption" runat="server"/>
<table id="sList" runat="server"/>
<asp:HiddenField ID="selectValue" runat="server"/>
<div id="multiSelect" runat="server"/>
