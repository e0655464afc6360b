<%@ Page Language="C#" Inherits="SolteVex.Web.Admin.SubManagers.PhysicsDataManager.ChangeDataBase, SolteVex.Web" %>
<%@ Register Src="~/Admin/Top.ascx" TagPrefix="uc" TagName="MenuNav" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<script type="text/javascript">
// ChangeDbs starts the conversion; GetStatus tells how it goes and, once done, switches the site's connection.
function changeDbs() {
    var f = { toDbsType: 'ddlDatabases', tbIP: 'tbIP', tbDbsName: 'tbDatabase', tbUid: 'tbUid', tbPwd: 'tbPwd' }, data = {}, k;
    for (k in f) {
        data[k] = document.getElementById(f[k]).value;
        if (data[k] === '') { alert('请填写完整的数据库连接信息'); return; }
    }
    data.cbOver = document.getElementById('cbOver').checked;
    var r = AdminAjax('EIMS3_AjaxMethod', 'ChangeDbs', data);
    if (r != 'true') { alert(r); return; }
    document.getElementById('btnSubmit').disabled = true;
    var timer = setInterval(function () {
        var s = AdminAjax('EIMS3_AjaxMethod', 'GetStatus', {});
        if (s == '0' || s == '1') return;
        clearInterval(timer);
        document.getElementById('btnSubmit').disabled = false;
        alert(s == 'true' ? '数据库切换成功' : s);
    }, 1000);
}
</script>
<head id="Head1" runat="server"></head>
<form id="form1" runat="server">
<uc:MenuNav ID="NaviMenu1" runat="server"/>
当前数据库：<span id="spanDbs" runat="server"></span>
<table>
<tr id="notSqlite1" runat="server"><td>目标数据库</td><td><asp:DropDownList ID="ddlDatabases" runat="server"><asp:ListItem Value="2">MySQL</asp:ListItem><asp:ListItem Value="1">MSSQL</asp:ListItem></asp:DropDownList>
    <input type="checkbox" id="cbOver" runat="server" checked="checked"/>覆盖目标数据库中的数据</td></tr>
<tr id="notSqlite2" runat="server"><td>服务器地址</td><td><input type="text" id="tbIP" runat="server"/></td></tr>
<tr id="notSqlite3" runat="server"><td>数据库名</td><td><input type="text" id="tbDatabase" runat="server"/></td></tr>
<tr id="notSqlite4" runat="server"><td>用户名</td><td><input type="text" id="tbUid" runat="server"/></td></tr>
<tr id="notSqlite5" runat="server"><td>密码</td><td><input type="password" id="tbPwd" runat="server"/></td></tr>
<tr id="notSqlite6" runat="server"><td></td><td><input type="button" id="btnSubmit" runat="server" value="切换数据库" onclick="changeDbs()"/></td></tr>
</table>
</form>
