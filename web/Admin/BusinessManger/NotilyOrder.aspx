<%@ Page Language="C#" Inherits="NotilyOrder1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<p>订单状态短信内容</p>
<p><asp:CheckBox ID="chkMsgPayment" runat="server" Text="待付款"/> <asp:TextBox ID="contMsgPayment" runat="server"/></p>
<p><asp:CheckBox ID="chkMsgAlready" runat="server" Text="已付款"/> <asp:TextBox ID="contMsgAlready" runat="server"/></p>
<p><asp:CheckBox ID="chkMsgDespatch" runat="server" Text="待发货"/> <asp:TextBox ID="contMsgDespatch" runat="server"/></p>
<p><asp:CheckBox ID="chkMsgConfirm" runat="server" Text="待确认"/> <asp:TextBox ID="contMsgConfirm" runat="server"/></p>
<p><asp:CheckBox ID="chkMsgFinish" runat="server" Text="已完成"/> <asp:TextBox ID="contMsgFinish" runat="server"/></p>
<input type="button" value="保存短信内容" onclick="FoundbuttonSubmitOrder(1)"/>
<p>订单状态邮件内容</p>
<p><asp:CheckBox ID="chkEmailPayment" runat="server" Text="待付款"/> 邮件标题：<input type="text" id="titleEmailPayment" runat="server"/></p>
<uc:EIMS_Kindeditor ID="KindEditor1" runat="server"/>
<p><asp:CheckBox ID="chkEmailAlready" runat="server" Text="已付款"/> 邮件标题：<input type="text" id="titleEmailAlready" runat="server"/></p>
<uc:EIMS_Kindeditor ID="KindEditor9" runat="server"/>
<p><asp:CheckBox ID="chkEmailDespatch" runat="server" Text="待发货"/> 邮件标题：<input type="text" id="titleEmailDespatch" runat="server"/></p>
<uc:EIMS_Kindeditor ID="KindEditor2" runat="server"/>
<p><asp:CheckBox ID="chkEmailConfirm" runat="server" Text="待确认"/> 邮件标题：<input type="text" id="titleEmailConfirm" runat="server"/></p>
<uc:EIMS_Kindeditor ID="KindEditor3" runat="server"/>
<p><asp:CheckBox ID="chkEmailFinish" runat="server" Text="已完成"/> 邮件标题：<input type="text" id="titleEmailFinish" runat="server"/></p>
<uc:EIMS_Kindeditor ID="KindEditor4" runat="server"/>
<input type="button" value="保存邮件内容" onclick="FoundbuttonSubmitOrder(2)"/>
<div id="content" runat="server"/>
<asp:HiddenField ID="HiddenTab" runat="server"/>
</form>
