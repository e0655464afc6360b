<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.AppContentRelated, SolteVex.Web" %>
<%@ Register Assembly="SolteVex.Web.UI.WebControls" Namespace="SolteVex.Web.UI.WebControls" TagPrefix="cc" %>
<form id="form1" runat="server">
<asp:DropDownList ID="dropNavigates" runat="server"/>
<asp:DropDownList ID="dropType" runat="server"/>
<cc:CyteNex_Data ID="ShoveWebContrl_Data" runat="server"><ItemTemplate>
<div><%# Eval("ID") %> <%# ((SolteVex.Site.Business.Navigate.Base.IDataContent)Container.DataItem).GetPropertyToString(SolteVex.Site.Business.SitePublicEnum.DeviceDataType.普通数据, titleFieldName) %></div>
</ItemTemplate></cc:CyteNex_Data>
<asp:HiddenField ID="hiddList" runat="server"/>
</form>
