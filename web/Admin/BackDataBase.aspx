<%@ Page Language="C#" Inherits="Admin_BackDataBase, SolteVex.Web" %>
<meta charset="utf-8" />
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form runat="server">
<input type="button" id="btnBackup" value="备份数据库" onclick="var r = AdminAjax('EIMS3_AjaxMethod', 'BackDBS', {}); alert(r ? '备份完成：' + r.split('|')[0] : '备份失败'); window.location.reload();" />
<div id="restorePanel" runat="server" style="display:none"><div id="ContentList" runat="server"/></div>
</form>
