<%@ Control Language="C#" Inherits="EIMS_DataGrid1, SolteVex.Web" %>
<asp:GridView ID="gridList" runat="server" OnRowCommand="gridList_RowCommand" OnRowDeleting="gridList_RowDeleting" OnRowDataBound="gridList_RowDataBound"/>
<div id="dataList_footer" runat="server">
<div id="dataList_select" runat="server"><span id="SelectAll" runat="server">全选</span> <span id="NoSelect" runat="server">不选</span></div>
<div id="dataList_footer_content" runat="server">
<div id="PageOpton" runat="server"/>
<div id="PageController" runat="server">
<span id="firstPage" runat="server"/> <span id="PreviewPage" runat="server"/> <span id="NextPage" runat="server"/> <span id="lastPage" runat="server"/>
共<span id="totallPage" runat="server"/>页 <span id="totallRows" runat="server"/>条
<asp:DropDownList ID="PageList" runat="server"/>
<input type="submit" id="goPage" runat="server" value="跳转"/>
</div>
</div>
</div>
