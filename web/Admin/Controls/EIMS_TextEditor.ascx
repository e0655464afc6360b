<%@ Control Language="C#" Inherits="EIMS_TextEditor, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<script type="text/javascript" src="/kindEditor/kindeditor-all-min.js" charset="utf-8"></script>
<asp:Literal ID="Literal_KindEditor1" runat="server"/>
<asp:Literal ID="Literal_KindEditor2" runat="server"/>
<asp:Literal ID="Literal_KindEditor3" runat="server"/>
<asp:Literal ID="Literal_KindEditor4" runat="server"/>
<input type="hidden" id="appEditor" runat="server"/>
<input type="hidden" id="dfAppValue" runat="server"/>
<input type="hidden" id="dfEditorValue" runat="server"/>
<input type="hidden" id="dfMobileValue" runat="server"/>
<input type="hidden" id="dfWXValue" runat="server"/>
<input type="hidden" id="mEditor" runat="server"/>
<input type="hidden" id="pcEditor" runat="server"/>
<div id="tabEditor1" runat="server"/>
<div id="tabEditor2" runat="server"/>
<div id="tabEditor3" runat="server"/>
<div id="tabEditor4" runat="server"/>
<div id="tabName" runat="server"/>
<div id="tabName1" runat="server"/>
<div id="tabName2" runat="server"/>
<div id="tabName3" runat="server"/>
<div id="tabName4" runat="server"/>
<input type="hidden" id="wxEditor" runat="server"/>
