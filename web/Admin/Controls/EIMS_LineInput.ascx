<%@ Control Language="C#" Inherits="Admin_Controls_EIMS_LineInput, SolteVex.Web" %>
<div id="tabName1" runat="server"/>
<div id="tabName2" runat="server"/>
<div id="tabName3" runat="server"/>
<div id="tabName4" runat="server"/>
<div id="tabName" runat="server"/>
<asp:TextBox ID="input1" runat="server"/>
<div id="liInput1" runat="server"/>
<asp:TextBox ID="input2" runat="server"/>
<div id="liInput2" runat="server"/>
<asp:TextBox ID="input3" runat="server"/>
<div id="liInput3" runat="server"/>
<asp:TextBox ID="input4" runat="server"/>
<div id="liInput4" runat="server"/>
