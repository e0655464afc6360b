<%@ Control Language="C#" Inherits="EIMS_DataGrid1, SolteVex.Web" %>
<asp:GridView ID="gridList" runat="server" OnRowCommand="gridList_RowCommand" OnRowDeleting="gridList_RowDeleting" OnRowDataBound="gridList_RowDataBound"/>
<div id="SelectAll" runat="server"/>
<div id="NoSelect" runat="server"/>
<div id="dataList_select" runat="server"/>
<asp:Button ID="AddLine" runat="server"/>
<asp:Button ID="DelSelect" runat="server"/>
<div id="PageOpton" runat="server"/>
<div id="firstPage" runat="server"/>
<div id="PreviewPage" runat="server"/>
<div id="NextPage" runat="server"/>
<div id="lastPage" runat="server"/>
<div id="totallPage" runat="server"/>
<div id="totallRows" runat="server"/>
<asp:DropDownList ID="PageList" runat="server"/>
<input type="submit" id="goPage" runat="server"/>
<div id="PageController" runat="server"/>
<div id="dataList_footer_content" runat="server"/>
<div id="dataList_footer" runat="server"/>
