<%@ Page Language="C#" Inherits="Edit_ChangeColDisplay, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<script type="text/javascript">
// 保存 hands each row to ColEnabled (ColEditLabel), which saves its label and its 启用 and 在列表显示 choices for the list
// of the address's option and column.
function saveColumns() {
    var q = {}, parts = window.location.search.substring(1).split('&'), i, kv;
    for (i = 0; i < parts.length; i++) { kv = parts[i].split('='); q[kv[0].toLowerCase()] = decodeURIComponent(kv[1] || ''); }
    var rows = document.querySelectorAll('tr[BindId]'), failed = [], label, r;
    for (i = 0; i < rows.length; i++) {
        label = rows[i].querySelector('input[name$="$labelText"]').value;
        r = AdminAjax('EIMS3_AjaxMethod', 'ColEnabled', { Option: q.option, NavigateId: q.nid, TypeId: q.typeid || -1, DataType: q.datatype || 1,
            Id: rows[i].getAttribute('BindId'), ColumnId: rows[i].getAttribute('ColumnId'), Label: label,
            Eabled: rows[i].querySelector('input[name$="$isEnabled"]').checked, ShowInList: rows[i].querySelector('input[name$="$showInList"]').checked });
        if (!r || r == '0') failed.push(label);
    }
    r = failed.length == 0 ? '保存成功' : '保存失败：' + failed.join(',');
    if (window.parent != window && window.parent.JqueryDialog) window.parent.JqueryDialog.SubmitCompleted(r, 'true', String(failed.length == 0));
    else alert(r);
}
</script>
<form runat="server">
<asp:GridView ID="GridView1" runat="server" OnRowDataBound="GridView1_RowDataBound" AutoGenerateColumns="false"><Columns>
<asp:TemplateField HeaderText="排序"><ItemTemplate><asp:TextBox ID="labelOrder" runat="server"/></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="显示名称"><ItemTemplate><asp:TextBox ID="labelText" runat="server"/></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="字段名称"><ItemTemplate><asp:TextBox ID="colText" runat="server"/></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="字段类型"><ItemTemplate><asp:TextBox ID="colType" runat="server"/></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="启用"><ItemTemplate><input type="checkbox" id="isEnabled" runat="server"/></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="在列表显示"><ItemTemplate><input type="checkbox" id="showInList" runat="server"/></ItemTemplate></asp:TemplateField>
</Columns></asp:GridView>
<input type="button" id="btnSave" value="保存" onclick="saveColumns()" />
</form>
