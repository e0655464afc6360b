<%@ Page Language="C#" Inherits="NotilyUser, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<head runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="divTab_Msg" runat="server"/>
<div id="divTab_Email" runat="server"/>
<asp:TextBox ID="msgRemark" runat="server"/>
<input type="text" id="txtEmailTitle" runat="server"/>
<uc:EIMS_Kindeditor ID="KindEditor1" runat="server"/>
<input type="button" id="foundbutton" runat="server"/>
<div id="content" runat="server"/>
</form>
