<%@ Page Language="C#" Inherits="Edit_PageList, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form id="form1" runat="server">
<uc:EIMS_Kindeditor ID="EIMS_Editor1" runat="server"/>
<div id="ulPowerList" runat="server"/>
<div id="ulpageList" runat="server"/>
</form>
