<%@ Page Language="C#" Inherits="Edit_ChangeColDisplay, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<script type="text/javascript">
// ColSelectAll saves each row's label and list display for the list of the address's option and column.
function saveColumns() {
    var q = {}, parts = window.location.search.substring(1).split('&'), i, kv;
    for (i = 0; i < parts.length; i++) { kv = parts[i].split('='); q[kv[0].toLowerCase()] = decodeURIComponent(kv[1] || ''); }
    var rows = document.querySelectorAll('tr[BindId]'), ids = [], columnIds = [], labels = [], shows = [];
    for (i = 0; i < rows.length; i++) {
        ids.push(rows[i].getAttribute('BindId'));
        columnIds.push(rows[i].getAttribute('ColumnId'));
        labels.push(rows[i].querySelector('input[name$="$labelText"]').value);
        shows.push(rows[i].querySelector('input[name$="$showInList"]').checked);
    }
    var r = AdminAjax('EIMS3_AjaxMethod', 'ColSelectAll', { Option: q.option, NavigateId: q.nid, TypeId: q.typeid || -1, DataType: q.datatype || 1,
        Ids: ids.join(','), ColumnIds: columnIds.join(','), Labels: labels.join(','), IsShows: shows.join(',') });
    if (window.parent != window && window.parent.JqueryDialog) window.parent.JqueryDialog.SubmitCompleted(r == 'true' ? '保存成功' : '保存失败', 'true', String(r == 'true'));
    else alert(r == 'true' ? '保存成功' : '保存失败');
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
