<%@ Page Language="C#" Inherits="Admin_ImageWaterMark, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Mark.ascx" TagPrefix="uc" TagName="Admin_Controls_EIMS_Mark" %>
<form runat="server">
<uc:Admin_Controls_EIMS_Mark ID="Mark1" runat="server"/>
<input type="hidden" id="hdSelectTypeValue" runat="server"/>
<input type="hidden" id="hdwaterMarkType" runat="server"/>
<asp:DropDownList ID="navigateList" runat="server"/>
<asp:DropDownList ID="typeList" runat="server"/>
<asp:Button runat="server" OnClick="Confirm_Click"/>
</form>
