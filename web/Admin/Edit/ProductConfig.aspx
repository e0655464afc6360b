<%@ Page Language="C#" Inherits="Admin_Edit_Productconfig, SolteVex.Web" %>
<script type="text/javascript" src="/Admin/JScript/Admin.js" charset="utf-8"></script>
<form id="form1" runat="server">
<p>类别：<asp:Label ID="lbTypeName" runat="server"/></p>
<div id="divMitOrder" runat="server">订购：<asp:RadioButtonList ID="rbtIsMitOrder" runat="server"/></div>
<div id="divComment" runat="server"><asp:CheckBox ID="cbOpenComment" runat="server" Text="开启评论" OnCheckedChanged="cbOpenComment_CheckedChanged" AutoPostBack="true"/>
<asp:CheckBox ID="cbCommentManager" runat="server" Text="开启回复评论"/></div>
<div id="divEncryption" runat="server"><asp:CheckBox ID="cbOpenEncryption" runat="server" Text="开启加密"/>
<div id="setEncryption" runat="server">访问密码：<input type="text" id="PwdEncryption" runat="server"/></div></div>
<div id="divContentCheck" runat="server"><asp:CheckBox ID="openContentCheck" runat="server" Text="开启审核"/>
审核浏览页面：<asp:DropDownList ID="choosePage" runat="server"><asp:ListItem Text="请选择审核浏览页面" Value=""/></asp:DropDownList></div>
<div id="discountset" runat="server"><asp:CheckBox ID="opendiscount" runat="server" Text="开启优惠"/>
<input type="button" id="discountconfig" runat="server" value="折扣设置" onclick="JqueryDialog.Open('折扣设置', '/Admin/Edit/DiscountConfig.aspx?TypeId=' + AdminQuery('id') + '&nId=' + AdminQuery('nid'), 550, 280)"/>
<asp:CheckBox ID="disoveralready" runat="server" Text="覆盖商品优惠"/></div>
<div id="typeShow" runat="server"><asp:CheckBox ID="openTypeShow" runat="server" Text="类别显示设置"/>
<div id="showContent" runat="server">类别显示层级：<asp:TextBox ID="typeShowLevel" runat="server"/>
名称显示层级：<asp:TextBox ID="nameShowLevel" runat="server"/>
属性标签：<asp:TextBox ID="tyePropertyLabel" runat="server"/></div></div>
<div id="divAdvisory" runat="server"><asp:CheckBox ID="cbOpenAdvisory" runat="server" Text="允许商品咨询" OnCheckedChanged="cbOpenAdvisory_CheckedChanged" AutoPostBack="true"/>
<asp:CheckBox ID="cbReplyAdvisory" runat="server" Text="允许回复咨询"/></div>
<div id="divPayPercent" runat="server">分期付款比例(%)：第一次<asp:TextBox ID="tbPay1" runat="server"/>
第二次<asp:TextBox ID="tbPay2" runat="server"/>
第三次<asp:TextBox ID="tbPay3" runat="server"/></div>
<div id="divPayDiscount" runat="server">会员组：<asp:DropDownList ID="userRankList" runat="server"/>
折扣：<asp:TextBox ID="tbDiscount" runat="server"/>
<input type="button" id="btnInsert" runat="server" value="添加会员组折扣" onclick="ConfigDiscountAdd()"/>
<table id="tableDiscount" runat="server"><tr id="trDiscount" runat="server"><th>会员组</th><th>折扣</th><th></th></tr></table></div>
<div id="divSecondaryAttributeSet" runat="server">销售属性：<asp:DropDownList ID="dropAttribute" runat="server"/>
<input type="button" id="btnAttribut" runat="server" value="添加销售属性" onclick="ConfigPropertyAdd('tableAttribut')"/>
<table id="tableAttribut" runat="server"><tr id="trAttribut" runat="server"><th>销售属性</th><th></th></tr></table></div>
<div id="screeningListSet" runat="server">筛选属性：<asp:DropDownList ID="dropScreening" runat="server"/>
<input type="button" id="btnScreening" runat="server" value="添加筛选属性" onclick="ConfigPropertyAdd('tabScreening')"/>
<table id="tabScreening" runat="server"><tr id="tr1" runat="server"><th>筛选属性</th><th></th></tr></table></div>
<div id="divIntegralToMoney" runat="server"><asp:CheckBox ID="chkIntegralConfig" runat="server" Text="产品积分转余额"/>
<div id="ContentMaxMoney" runat="server">最大抵用货币(0~100)：<asp:TextBox ID="txtMaxMoney" runat="server"/></div>
<asp:CheckBox ID="chkSingle" runat="server" Text="覆盖商品货币"/></div>
<div id="divProductRemark" runat="server"><asp:CheckBox ID="chkProductRemark" runat="server" Text="在内容显示类别信息"/></div>
<asp:Button ID="bt_Submit" runat="server" Text="保存" OnClick="bt_Submit_Click"/>
<asp:HiddenField ID="hiddDiscount" runat="server"/>
<asp:HiddenField ID="hiddProperty" runat="server"/>
<asp:HiddenField ID="hiddScreening" runat="server"/>
<asp:HiddenField ID="hiddPropertyIsDelete" runat="server"/>
<asp:HiddenField ID="hiddScreeningIsDelete" runat="server"/>
<asp:Button runat="server" Text="取消" OnClick="bt_Cancel_Click"/>
<script type="text/javascript">
// 保存 reads hiddDiscount as rows "ID,会员组ID,折扣|" (SaveDiscount: a negative ID adds the row, a negative 会员组ID
// deletes the saved row, another changes it), and hiddProperty / hiddScreening as property ids joined by ','; the load writes the saved
// ones there. Taking off a saved property sets hiddPropertyIsDelete / hiddScreeningIsDelete to "true" (the values
// that the category's products hold of its properties are removed).
var ConfigProperty = { tableAttribut: ['dropAttribute', 'hiddProperty', 'hiddPropertyIsDelete'], tabScreening: ['dropScreening', 'hiddScreening', 'hiddScreeningIsDelete'] };
function ConfigName(list, value) {
    for (var i = 0; i < list.options.length; i++) if (list.options[i].value == value) return list.options[i].text;
    return value;
}
function ConfigRow(table, texts, remove) {
    var tr = table.insertRow(-1), i;
    for (i = 0; i < texts.length; i++) tr.insertCell(-1).appendChild(document.createTextNode(texts[i]));
    tr.insertCell(-1).innerHTML = '<a href="javascript:void(0)" onclick="' + remove + '">删除</a>';
}
function ConfigDiscountShow() {
    var t = document.getElementById('tableDiscount'), rows = document.getElementById('hiddDiscount').value.split('|'), i, f;
    while (t.rows.length > 1) t.deleteRow(1);
    for (i = 0; i < rows.length; i++) {
        f = rows[i].split(',');
        if (f.length == 3 && Number(f[1]) >= 0) ConfigRow(t, [ConfigName(document.getElementById('userRankList'), f[1]), f[2]], 'ConfigDiscountDel(' + i + ')');
    }
}
function ConfigDiscountAdd() {
    var h = document.getElementById('hiddDiscount'), rows = h.value.split('|'), g = document.getElementById('userRankList').value, i, f;
    for (i = 0; i < rows.length; i++) {
        f = rows[i].split(',');
        if (f.length == 3 && f[1] == g) {
            rows[i] = f[0] + ',' + g + ',' + document.getElementById('tbDiscount').value;
            h.value = rows.join('|');
            return ConfigDiscountShow();
        }
    }
    h.value += '-1,' + g + ',' + document.getElementById('tbDiscount').value + '|';
    ConfigDiscountShow();
}
function ConfigDiscountDel(i) {
    var h = document.getElementById('hiddDiscount'), rows = h.value.split('|'), f = rows[i].split(',');
    if (Number(f[0]) < 0) rows.splice(i, 1); else rows[i] = f[0] + ',-1,' + f[2];
    h.value = rows.join('|');
    ConfigDiscountShow();
}
function ConfigIds(table) {
    var v = document.getElementById(ConfigProperty[table][1]).value;
    return v ? v.split(',') : [];
}
function ConfigPropertyShow(table) {
    var t = document.getElementById(table), ids = ConfigIds(table), i;
    while (t.rows.length > 1) t.deleteRow(1);
    for (i = 0; i < ids.length; i++) if (ids[i]) ConfigRow(t, [ConfigName(document.getElementById(ConfigProperty[table][0]), ids[i])], "ConfigPropertyDel('" + table + "','" + ids[i] + "')");
}
function ConfigPropertyAdd(table) {
    var ids = ConfigIds(table), id = document.getElementById(ConfigProperty[table][0]).value;
    if (id && ids.indexOf(id) < 0) ids.push(id);
    document.getElementById(ConfigProperty[table][1]).value = ids.join(',');
    ConfigPropertyShow(table);
}
function ConfigPropertyDel(table, id) {
    var ids = ConfigIds(table);
    ids.splice(ids.indexOf(id), 1);
    document.getElementById(ConfigProperty[table][1]).value = ids.join(',');
    if ((',' + ConfigProperty[table][3] + ',').indexOf(',' + id + ',') >= 0) document.getElementById(ConfigProperty[table][2]).value = 'true';
    ConfigPropertyShow(table);
}
if (document.getElementById('tableDiscount')) ConfigDiscountShow();
for (var t in ConfigProperty) {
    ConfigProperty[t][3] = document.getElementById(ConfigProperty[t][1]).value;
    if (document.getElementById(t)) ConfigPropertyShow(t);
}
</script>
</form>
