<%@ Page Language="C#" Inherits="NotilyOrder1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<head runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<asp:CheckBox ID="chkMsgPayment" runat="server"/>
<asp:CheckBox ID="chkMsgAlready" runat="server"/>
<asp:CheckBox ID="chkMsgDespatch" runat="server"/>
<asp:CheckBox ID="chkMsgConfirm" runat="server"/>
<asp:CheckBox ID="chkMsgFinish" runat="server"/>
<asp:TextBox ID="contMsgPayment" runat="server"/>
<asp:TextBox ID="contMsgAlready" runat="server"/>
<asp:TextBox ID="contMsgDespatch" runat="server"/>
<asp:TextBox ID="contMsgConfirm" runat="server"/>
<asp:TextBox ID="contMsgFinish" runat="server"/>
<asp:CheckBox ID="chkEmailPayment" runat="server"/>
<asp:CheckBox ID="chkEmailAlready" runat="server"/>
<asp:CheckBox ID="chkEmailDespatch" runat="server"/>
<asp:CheckBox ID="chkEmailConfirm" runat="server"/>
<asp:CheckBox ID="chkEmailFinish" runat="server"/>
<input type="text" id="titleEmailPayment" runat="server"/>
<uc:EIMS_Kindeditor ID="KindEditor1" runat="server"/>
<input type="text" id="titleEmailAlready" runat="server"/>
<uc:EIMS_Kindeditor ID="KindEditor9" runat="server"/>
<input type="text" id="titleEmailDespatch" runat="server"/>
<uc:EIMS_Kindeditor ID="KindEditor2" runat="server"/>
<input type="text" id="titleEmailConfirm" runat="server"/>
<uc:EIMS_Kindeditor ID="KindEditor3" runat="server"/>
<input type="text" id="titleEmailFinish" runat="server"/>
<uc:EIMS_Kindeditor ID="KindEditor4" runat="server"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="HiddenTab" runat="server"/>
</form>
