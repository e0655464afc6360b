<%@ Page Language="C#" Inherits="SelectRelData, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<div id="divContent" runat="server"/>
<div id="divPager" runat="server"/>
<div id="divSearch" runat="server"/>
<input type="hidden" id="hdIsMuiltSelect" runat="server"/>
<textarea id="hdIsShowContent" runat="server"/>
<input type="hidden" id="hdIsShowType" runat="server"/>
<input type="hidden" id="hdNavigateId" runat="server"/>
<input type="hidden" id="hdRelType" runat="server"/>
<input type="hidden" id="hdRowCount" runat="server"/>
<div id="lbType" runat="server"/>
<asp:DropDownList ID="listFristType" runat="server"/>
<input type="button" value="确定" onclick="RelMethod.Choose()"/>
</form>
