<%@ Page Language="C#" Inherits="FindPassword1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<head runat="server"></head>
<form runat="server">
<uc:EIMS_Kindeditor ID="KindEditor1" runat="server"/>
<asp:TextBox ID="msgRemark" runat="server"/>
<input type="text" id="txtEmailTitle" runat="server"/>
</form>
