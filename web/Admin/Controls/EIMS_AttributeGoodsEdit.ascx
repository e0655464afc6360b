<%@ Control Language="C#" Inherits="Controls_EIMS_AttributeGoodsEdit, SolteVex.Web" %>
<div id="screeningContent" runat="server"/>
<asp:HiddenField ID="hiddAttribut" runat="server"/>
