<%@ Page Language="C#" Inherits="PageElementManager, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
图片文件夹：<asp:DropDownList ID="titleTypeList" runat="server"/>
<input type="text" id="typeName" runat="server"/>
<div id="content" runat="server"/>
</form>
