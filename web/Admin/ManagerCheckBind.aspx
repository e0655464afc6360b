<%@ Page Language="C#" Inherits="Admin_ManagerCheckBind, SolteVex.Web" %>
<form runat="server">
<div id="aSendCheck" runat="server"/>
<asp:TextBox ID="ainmobile" runat="server"/>
<asp:Label ID="alabelcode" runat="server"/>
<asp:Label ID="alabelmobile" runat="server"/>
<asp:Label ID="bbindcontent" runat="server"/>
<asp:Label ID="bbindtip" runat="server"/>
<asp:Label ID="bchange" runat="server"/>
<div id="binded" runat="server"/>
<div id="binding" runat="server"/>
<asp:Label ID="title" runat="server"/>
</form>
