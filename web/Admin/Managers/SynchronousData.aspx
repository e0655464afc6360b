<%@ Page Language="C#" Inherits="SynchronousData, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<script type="text/javascript">
// The sync tasks (GetTask answers [{Id:..,Status:..,Message:..,Name:..,StatusType:..},...] or 0); a failed one can be run again (ReSyncData).
function loadTasks() {
    var r = AdminAjax('EIMS3_AjaxMethod', 'GetTask', {}) || '', rows = r.replace(/^\[\{|\}\]$/g, '').split('},{'), html = '', i, m;
    for (i = 0; r.charAt(0) == '[' && i < rows.length; i++) {
        m = /^Id:(\d+),Status:(-?\d+),Message:(.*),Name:(.*?),(?:StatusType:(.*))?$/.exec(rows[i]);
        if (!m) continue;
        html += '<tr><td>' + m[4] + '</td><td>' + (m[5] || '') + '</td><td>' + m[3] + '</td><td>'
            + (m[2] == '2' ? '<input type="button" value="重新同步" onclick="reSync(' + m[1] + ')" />' : '') + '</td></tr>';
    }
    document.getElementById('taskList').innerHTML = html;
}
function reSync(id) {
    var r = AdminAjax('EIMS3_AjaxMethod', 'ReSyncData', { Id: id });
    if (r != 'true') alert(r);
    loadTasks();
}
</script>
<form runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
<div id="body" runat="server"/>
<div id="spPrompt" runat="server"/>
<table id="taskList"></table>
<script type="text/javascript">loadTasks();</script>
</form>
