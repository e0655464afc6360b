<%@ Control Language="C#" Inherits="EIMS_MultiImage, SolteVex.Web" %>
<input type="hidden" id="hddImages" runat="server"/>
<table id="imgsTable" runat="server"/>
<div id="prompt" runat="server"/>
<div id="row1" runat="server"/>
<div id="row2" runat="server"/>
