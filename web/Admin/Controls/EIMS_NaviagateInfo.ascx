<%@ Control Language="C#" Inherits="EIMS_NaviagateInfo, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<asp:TextBox ID="contentCount" runat="server"/>
<a id="lookUp" runat="server">查看</a>
<asp:TextBox ID="naviName" runat="server"/>
<asp:TextBox ID="naviType" runat="server"/>
<asp:Image ID="naviTypeImge" runat="server"/>
<div id="publish" runat="server"/>
