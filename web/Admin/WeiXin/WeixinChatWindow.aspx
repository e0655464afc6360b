<%@ Page Language="C#" Inherits="WeixinChatWindow, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<asp:Image ID="img_userhead" runat="server"/>
<div id="info_area" runat="server"/>
<div id="info_country" runat="server"/>
<div id="info_name" runat="server"/>
<div id="info_sex" runat="server"/>
<div id="info_time" runat="server"/>
<div id="msgList"></div>
<textarea id="msgText"></textarea>
<input type="button" value="发送" onclick="WeixinChat.Send()" />
</form>
<script type="text/javascript">WeixinChat.Load();</script>
