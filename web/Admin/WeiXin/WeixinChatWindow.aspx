<%@ Page Language="C#" Inherits="WeixinChatWindow, SolteVex.Web" %>
<form runat="server">
<asp:Image ID="img_userhead" runat="server"/>
<div id="info_area" runat="server"/>
<div id="info_country" runat="server"/>
<div id="info_name" runat="server"/>
<div id="info_sex" runat="server"/>
<div id="info_time" runat="server"/>
</form>
