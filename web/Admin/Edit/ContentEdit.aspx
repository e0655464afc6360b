<%@ Page Language="C#" Inherits="ContentEdit, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_EquelData.ascx" TagPrefix="uc" TagName="Admin_Controls_EIMS_EquelData" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form id="form1" runat="server">
<asp:CheckBox ID="advanceEqual" runat="server"/>
<asp:PlaceHolder ID="E_PlaceHolder" runat="server"/>
<uc:Admin_Controls_EIMS_EquelData ID="EquelData" runat="server"/>
<asp:Button ID="okButton" runat="server" Text="保存" OnClick="okButton_Click"/>
<asp:Button ID="contiuneBtn" runat="server" Text="保存继续" OnClick="contiuneButton_Click"/>
<div id="comment" runat="server"/>
</form>
