<%@ Page Language="C#" Inherits="DiscountConfig, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<script type="text/javascript">
// 添加 and a row's 修改 open DiscountAdd (op=Add with this page's TypeId or ProductId, op=Edit with the row's BindId),
// which reloads this list when it saved; 删除 hands the row's BindId to DelDiscount.
function DiscountEdit(query) {
    JqueryDialog.Open('折扣设置', '/Admin/Edit/DiscountAdd.aspx?' + query + '&' + window.location.search.substring(1), 400, 200);
}
function DiscountDel(a) {
    var r = AdminAjax('EIMS3_AjaxMethod', 'DelDiscount', { ProductId: AdminQuery('ProductId'), LineId: a.parentNode.parentNode.getAttribute('BindId') });
    if (r == 'true') window.location.reload(); else alert(r);
}
</script>
<form id="form1" runat="server">
<div id="warningtitle" runat="server"/>
<div id="divDiscount" runat="server">
<asp:GridView ID="discountlist" runat="server" OnRowDataBound="discountlist_RowDataBound" AutoGenerateColumns="false"><Columns>
<asp:BoundField DataField="FromQuantity" HeaderText="从数量"/>
<asp:BoundField DataField="ToQuantity" HeaderText="到数量"/>
<asp:BoundField DataField="DiscountType" HeaderText="折扣类型"/>
<asp:BoundField DataField="Discount" HeaderText="折扣"/>
<asp:TemplateField><ItemTemplate><a href="javascript:void(0)" onclick="DiscountEdit('op=Edit&Id=' + this.parentNode.parentNode.getAttribute('BindId'))">修改</a>
<a href="javascript:void(0)" onclick="DiscountDel(this)">删除</a></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<div id="datalist" runat="server"/>
<input type="button" value="添加" onclick="DiscountEdit('op=Add')"/>
</div>
<div id="divVirtualData" runat="server">
虚拟栏目：<asp:DropDownList ID="tdNavi" runat="server"/>
<asp:DropDownList ID="tdTypeId" runat="server" style="display:none"/>
</div>
</form>
