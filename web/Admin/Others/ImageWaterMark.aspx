<%@ Page Language="C#" Inherits="Admin_ImageWaterMark, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Mark.ascx" TagPrefix="uc" TagName="Admin_Controls_EIMS_Mark" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<p>栏目：<asp:DropDownList ID="navigateList" runat="server"/>
类别：<asp:DropDownList ID="typeList" runat="server"/></p>
<uc:Admin_Controls_EIMS_Mark ID="Mark1" runat="server" OptionImgList="小图,大图,大图和小图,关联小图"/>
<input type="hidden" id="hdSelectTypeValue" runat="server"/>
<input type="hidden" id="hdwaterMarkType" runat="server"/>
<p><asp:Button runat="server" Text="确定" OnClick="Confirm_Click"/></p>
</form>
