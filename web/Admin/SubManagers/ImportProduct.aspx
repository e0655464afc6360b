<%@ Page Language="C#" Inherits="SubManagers_ImportProduct, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<form id="form2" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<p>栏目：<asp:DropDownList ID="ddlNavigate" runat="server"/>
类别：<select id="ddlTypes" runat="server"/></p>
<p>导入数据：<asp:DropDownList ID="ddlTableType" runat="server">
<asp:ListItem Value="-1">请选择</asp:ListItem>
<asp:ListItem Value="bd_import_content">内容</asp:ListItem>
<asp:ListItem Value="bd_import_type">类别</asp:ListItem>
</asp:DropDownList></p>
<p>Excel文件：<asp:FileUpload ID="fuFile" runat="server"/></p>
<p><asp:LinkButton ID="lbSubmit" runat="server" Text="导入" OnClick="lbSubmit_Click"/></p>
<asp:HiddenField ID="ClounmsList" runat="server"/>
<asp:HiddenField ID="ddlTypesValue" runat="server"/>
<div id="columnList"></div>
<script type="text/javascript">
// 栏目 lists its categories in 类别 (EIMS3_AjaxMethod.GetNaivgateAllTypes); 导入数据 lists the column's content or category
// fields (DataList option 86 bd_import_content, 87 bd_import_type): the ticked ones, in the list's order, are the
// spreadsheet's columns (ClounmsList), and the category chosen goes in ddlTypesValue when 导入 posts the form.
var ImportForm = {
    Types: function () {
        var nav = document.getElementById('ddlNavigate').value, types = document.getElementById('ddlTypes'), list = [], i;
        types.options.length = 0;
        if (nav != '-1') list = AdminJson(AdminAjax('EIMS3_AjaxMethod', 'GetNaivgateAllTypes', { NavigateId: nav, dataType: AdminQuery('dataType') || 1 }));
        for (i = 0; i < list.length; i++) types.options.add(new Option(list[i].Name, list[i].Id));
        ImportForm.Columns();
    },
    Columns: function () {
        var nav = document.getElementById('ddlNavigate').value, table = document.getElementById('ddlTableType').value;
        if (nav == '-1' || table == '-1') { document.getElementById('columnList').innerHTML = ''; DataList.Fields = null; return; }
        DataList.Load('columnList', { Option: table == 'bd_import_content' ? 86 : 87, NavigateId: nav, EnablePaging: false, PageSize: 1000 });
    },
    Submit: function () {
        var names = [], grid = document.getElementById('columnList').getElementsByTagName('table')[0], cell = -1, i, k;
        for (i = 0; grid && i < grid.rows.length; i++) {
            if (i == 0) { for (k = 0; k < grid.rows[0].cells.length; k++) if (grid.rows[0].cells[k].innerText == '编号') cell = k; continue; }
            var box = grid.rows[i].getElementsByTagName('input')[0];
            if (box && box.checked && cell >= 0) names.push(grid.rows[i].cells[cell].innerText.trim());
        }
        document.getElementById('ClounmsList').value = names.join(',');
        document.getElementById('ddlTypesValue').value = document.getElementById('ddlTypes').value || '-1';
        return true;
    }
};
document.getElementById('ddlNavigate').onchange = ImportForm.Types;
document.getElementById('ddlTableType').onchange = ImportForm.Columns;
document.getElementById('form2').onsubmit = ImportForm.Submit;
</script>
</form>
