<%@ Control Language="C#" AutoEventWireup="true" Inherits="Head" %>
<div class="head"><asp:Label ID="lblCompany" runat="server" /></div>
