<%@ Page Language="C#" Inherits="Edit_Page, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<head runat="server"></head>
<form runat="server">
<uc:EIMS_Kindeditor ID="EIMS_Editor1" runat="server"/>
<asp:TextBox ID="tbPageName" runat="server"/>
</form>
