<%@ Page Language="C#" Inherits="Admin_Edit_CommentList, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<div id="OneLineTip" runat="server"/>
<input type="text" id="contentName" runat="server"/>
<asp:DropDownList ID="fieldList" runat="server"/>
<asp:Label ID="lbTitle" runat="server"/>
<div id="dataList"></div>
<script type="text/javascript">DataList.Load('dataList', { Condition: '<Condition><Span Name="Id" Value="' + ((/[?&]Id=(-?\d+)/i.exec(window.location.search) || [])[1] || -1) + '"/></Condition>' });</script>
</form>
