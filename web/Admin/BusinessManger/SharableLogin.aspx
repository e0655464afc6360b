<%@ Page Language="C#" Inherits="SharableLogin, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="isAlipay" runat="server"/>
<div id="isQQ" runat="server"/>
<div id="isWeiBo" runat="server"/>
</form>
