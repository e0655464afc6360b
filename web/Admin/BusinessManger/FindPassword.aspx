<%@ Page Language="C#" Inherits="FindPassword1, SolteVex.Web" %>
<%@ Register Src="~/Admin/Controls/EIMS_Kindeditor.ascx" TagPrefix="uc" TagName="EIMS_Kindeditor" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<head runat="server"></head>
<form runat="server">
<p>手机找回密码：<asp:TextBox ID="msgRemark" runat="server"/></p>
<p>邮箱找回密码：<input type="text" id="txtEmailTitle" runat="server"/></p>
<uc:EIMS_Kindeditor ID="KindEditor1" runat="server"/>
</form>
