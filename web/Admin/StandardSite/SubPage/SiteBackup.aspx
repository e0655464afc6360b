<%@ Page Language="C#" Inherits="Admin_StandardSite_SubPage_SiteBackup, CyviZa.Toolbox" %>
<form runat="server">
<p>备份名称：<asp:TextBox ID="tbBackupName" runat="server"/>
<asp:Button runat="server" Text="备份" OnClick="btnBackup_Click"/></p>
<p>还原选项：<select id="selBackup" onchange="document.getElementById('selValue').value = this.value"><option value="">请选择</option></select>
<asp:HiddenField ID="selValue" runat="server"/>
<asp:Button runat="server" Text="还原" OnClick="btnReset_Click"/></p>
<script type="text/javascript">
    (function () {
        var list = <%= DataJson == "" ? "[]" : DataJson %>, sel = document.getElementById('selBackup'), i;
        for (i = 0; i < list.length; i++) sel.options.add(new Option(list[i].text, list[i].value));
    })();
</script>
</form>
