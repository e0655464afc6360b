<%@ Page Language="C#" Inherits="SynchronousData, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server"/>
<div id="spPrompt" runat="server"/>
</form>
