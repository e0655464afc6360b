<%@ Page Language="C#" Inherits="Edit_Page, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<uc:EIMS_Kindeditor ID="EIMS_Editor1" runat="server"/>
页面名称：<asp:TextBox ID="tbPageName" runat="server"/>
</form>
