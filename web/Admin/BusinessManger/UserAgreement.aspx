<%@ Page Language="C#" Inherits="Admin_BusinessManger_UserAgreement, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<head runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<uc:EIMS_Kindeditor ID="useragreement" runat="server"/>
<asp:Button ID="confirm" runat="server" Text="保存" OnClick="confirm_Click"/>
</form>
