/*
 * 后台页面的客户端函数：服务端代码（parts 005、008、001）写出的链接和按钮调用的函数，
 * 由框架页、左侧菜单和写出这些调用的页面引入。后台 Ajax 经 /Admin/AjaxMethod.ashx?class=类&method=方法。
 */

// The server code's startup scripts (SitePublicFunction.RunScript, the left menu's, the editors')
// run in jQuery's $(function(){...}): the page loads it after this script.
if (!window.jQuery) document.write('<script type="text/javascript" src="/Js/jqueryV172.js"><\/script>');

// POST data (an object of request fields) to a back office Ajax method; with a callback the call is
// asynchronous and the callback gets the answer text, otherwise the answer text is returned.
function AdminAjax(cls, method, data, callback) {
    return AdminPost('/Admin/AjaxMethod.ashx?class=' + cls + '&method=' + method, data, callback);
}

// The same through the page Ajax handler (/Admin/PageAjax.ashx, PageAjaxHandler: type names its class).
function AdminPageAjax(type, method, data, callback) {
    return AdminPost('/Admin/PageAjax.ashx?type=' + type + '&method=' + method, data, callback);
}

// A form POST of data to url (the Ajax handlers): its answer (null when it failed), or with a callback none (the callback gets it).
function AdminPost(url, data, callback) {
    var body = [], k;
    for (k in data || {}) {
        if (data.hasOwnProperty(k)) body.push(encodeURIComponent(k) + '=' + encodeURIComponent(data[k]));
    }
    var x = new XMLHttpRequest(), async = typeof callback == 'function';
    x.open('POST', url, async);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded; charset=utf-8');
    if (async) x.onreadystatechange = function () { if (x.readyState == 4) callback(x.status == 200 ? x.responseText : null); };
    try { x.send(body.join('&')); } catch (e) { return null; }
    return async ? null : (x.status == 200 ? x.responseText : null);
}

function AdminAbsUrl(url) {
    var a = document.createElement('a');
    a.href = url;
    return a.href;
}

function AdminFrame(name) {
    try { return window.top.frames[name] || null; } catch (e) { return null; }
}

// A menu entry: the page url opens in the right frame, and with leftUrl the left menu of that option.
function LeftHyLink(url, option, nId, leftUrl, page, dataType) {
    var q = 'option=' + option + '&nId=' + nId + (dataType ? '&dataType=' + dataType : '');
    var target = AdminAbsUrl(url);
    target += (target.indexOf('?') < 0 ? '?' : '&') + q;
    var right = AdminFrame('right');
    (right || window).location.href = target;
    if (leftUrl) {
        var left = AdminFrame('left');
        var leftTarget = AdminAbsUrl(leftUrl);
        (left || window).location.href = leftTarget + (leftTarget.indexOf('?') < 0 ? '?' : '&') + q;
    }
}

// Sends the right frame to url (the left menu's startup script: a section whose service is not open
// shows its enable page); the last argument is the section's data type.
function GoRightUrl(url, option, nId, leftUrl, dataType) {
    LeftHyLink(url, option, nId, leftUrl, '', dataType);
}

// Marks the clicked menu entry as the selected one; the link's own href then runs.
function processRightUrl(a) {
    var items = document.getElementsByTagName('li'), i;
    for (i = 0; i < items.length; i++) {
        if (items[i].className == 'selectli') items[i].className = 'subli';
    }
    if (a.parentNode && a.parentNode.tagName == 'LI') a.parentNode.className = 'selectli';
    return true;
}

function processRightUrl_2(a) {
    return processRightUrl(a);
}

function AdminToggleList(el) {
    var li = el.parentNode, i;
    for (i = 0; li && i < li.childNodes.length; i++) {
        if (li.childNodes[i].tagName == 'UL') {
            var ul = li.childNodes[i];
            ul.style.display = ul.style.display == 'none' ? '' : 'none';
            return true;
        }
    }
    return false;
}

// A menu section title: opens or closes its list of entries.
function changeNav(span) {
    if (span && span.jquery) span = span[0];
    AdminToggleList(span);
    return true;
}

// A sub-section title: opens or closes its entries; a title with its own href goes there too.
function hideSub(span) {
    AdminToggleList(span);
    var href = span.getAttribute('href');
    if (href) window.location.href = href;
    return false;
}

// A dialog over the page, holding the url in a frame.
var JqueryDialog = {
    Open: function (title, url, width, height) {
        JqueryDialog.Close();
        var box = document.createElement('div');
        box.id = 'jqueryDialog';
        box.style.cssText = 'position:fixed;left:50%;top:40px;z-index:1000;background:#fff;border:1px solid #888;'
            + 'width:' + width + 'px;margin-left:-' + Math.round(width / 2) + 'px;';
        box.innerHTML = '<div style="background:#ddd;padding:4px"><span id="jqueryDialogTitle"></span>'
            + '<a href="javascript:JqueryDialog.Close()" style="float:right">关闭</a></div>'
            + '<iframe id="jqueryDialogFrame" name="jqueryDialogFrame" frameborder="0" style="width:100%;height:' + height + 'px"></iframe>';
        document.body.appendChild(box);
        document.getElementById('jqueryDialogTitle').appendChild(document.createTextNode(title));
        document.getElementById('jqueryDialogFrame').src = url;
    },
    Close: function () {
        var box = document.getElementById('jqueryDialog');
        if (box) box.parentNode.removeChild(box);
    },
    // Called by the page in the dialog after its job: shows the message, closes, reloads this page.
    SubmitCompleted: function (message, close, refresh) {
        if (message) alert(message);
        if (close == 'true') JqueryDialog.Close();
        if (refresh == 'true') window.location.reload();
    }
};

function ShowDialog(title, url, width, height) {
    JqueryDialog.Open(title, url, width, height);
}

var DownFiles = {
    Download: function (url) {
        window.location.href = url;
    }
};

// The admin data list (008 DataList.Get) of a page: the request fields and the element it fills.
var DataList = {
    Fields: null,
    Container: null,
    // The list of the option, column and data type that the page's address names, with no search
    // condition, unless the fields given name others.
    Load: function (container, fields) {
        DataList.Container = typeof container == 'string' ? document.getElementById(container) : container;
        var q = {}, parts = window.location.search.substring(1).split('&'), i, kv, k;
        for (i = 0; i < parts.length; i++) { kv = parts[i].split('='); q[kv[0].toLowerCase()] = decodeURIComponent(kv[1] || ''); }
        DataList.Fields = { Option: q.option, NavigateId: q.nid, DataType: q.datatype || 1, PageSize: 20, PageIndex: 1, EnablePaging: true, Condition: '' };
        for (k in fields || {}) DataList.Fields[k] = fields[k];
        DataList.Refresh();
    },
    Refresh: function () {
        if (!DataList.Fields) { window.location.reload(); return; }
        AdminAjax('DataList', 'Get', DataList.Fields, function (html) {
            DataList.Container.innerHTML = html == null ? '读取数据失败' : html;
            // A yes/no box's call comes as its bindevent: it runs on the box's click.
            var boxes = DataList.Container.querySelectorAll('input[type=checkbox][bindevent]'), i;
            for (i = 0; i < boxes.length; i++) boxes[i].setAttribute('onclick', boxes[i].getAttribute('bindevent'));
        });
    },
    MaxPage: function () {
        var grids = document.querySelectorAll('[MaxPageCount]');
        return grids.length ? parseInt(grids[0].getAttribute('MaxPageCount'), 10) || 1 : 1;
    },
    Go: function (index) {
        DataList.Fields.PageIndex = Math.max(1, Math.min(index, DataList.MaxPage()));
        DataList.Refresh();
    },
    FirstPage: function () { DataList.Go(1); },
    PrePage: function () { DataList.Go(DataList.Fields.PageIndex - 1); },
    NextPage: function () { DataList.Go(DataList.Fields.PageIndex + 1); },
    EndPage: function () { DataList.Go(DataList.MaxPage()); },
    GotoPage: function () {
        var list = document.querySelector('select[id$="PageList"]');
        if (list) DataList.Go(parseInt(list.value, 10));
        return false;
    },
    // A row's box (in a span with the row's BindId); a yes/no field's box (是否显示) carries BindId itself and is no row's.
    Checks: function () {
        return document.querySelectorAll('[BindId] > input[type=checkbox]');
    },
    SelectAll: function () {
        var c = DataList.Checks(), i;
        for (i = 0; i < c.length; i++) c[i].checked = true;
    },
    SelectNo: function () {
        var c = DataList.Checks(), i;
        for (i = 0; i < c.length; i++) c[i].checked = false;
    },
    DelSigleLine: function (option, el) {
        if (!confirm('确定删除此数据吗？')) return;
        AdminAjax('DataList', 'Delete', {
            Option: option, DeleteId: el.getAttribute('BindId'),
            NavigateId: DataList.Fields ? DataList.Fields.NavigateId : -1,
            DataType: DataList.Fields ? DataList.Fields.DataType : 1
        }, function (r) { if (/^false/.test(r)) alert(AdminRefusal(r, '删除失败')); DataList.Refresh(); });
    },
    DelMultiLines: function (option) {
        var ids = AdminCheckedIds();
        if (!ids.length || !confirm('确定删除选中的数据吗？')) return;
        AdminAjax('DataList', 'Delete', {
            Option: option, DeleteId: ids.join(','),
            NavigateId: DataList.Fields ? DataList.Fields.NavigateId : -1,
            DataType: DataList.Fields ? DataList.Fields.DataType : 1
        }, function (r) { if (/^false/.test(r)) alert(AdminRefusal(r, '删除失败')); DataList.Refresh(); });
    }
};

// A list row's command (the element carries its row's BindId): the answer is "true" or "false,<reason>".
function AdminRowCommand(method, data) {
    var r = AdminAjax('EIMS3_AjaxMethod', method, data);
    if (r == 'true') DataList.Refresh();
    else alert(AdminRefusal(r, '操作失败'));
}

// The reason in a refused answer ("false,<reason>"), or text when it gives none.
function AdminRefusal(answer, text) {
    return answer ? answer.replace(/^false,?/, '') || text : text;
}

// An order row's status list: the chosen status for that order.
function ChangeOrderStatus(select) {
    AdminRowCommand('ChangeOrderStatus', { Id: select.getAttribute('BindId'), Status: select.value });
}

// A pay way row's pause/resume link.
function ChangePayWayStatus(link) {
    AdminRowCommand('ChangePayWayStatus', { Id: link.getAttribute('BindId') });
}

// A carriage way's or company's status link (EIMS3_AjaxMethod.ChangeCarriageWayStatus / LocalCompany
// take the row's Id and the new Status; they answer 1): the row is put in use or stopped.
function AdminCarriageStatus(method, link) {
    var r = AdminAjax('EIMS3_AjaxMethod', method, { Id: link.getAttribute('BindId'), Status: confirm('启用？（取消则停用）') });
    if (r == '1') DataList.Refresh(); else alert('操作失败');
}

function ChangeCarriageWay(link) { AdminCarriageStatus('ChangeCarriageWayStatus', link); }

function LockCompany(link) { AdminCarriageStatus('LocalCompany', link); }

// A power group row's delete link.
function DelGroup(link) {
    if (confirm('确定删除此权限组吗？')) AdminRowCommand('DelGroup', { GroupIds: link.getAttribute('BindId') });
}

// Shows or hides the ticked rows of a content list on the site.
function BatchChangeLineShow(show) {
    var ids = AdminCheckedIds();
    if (!ids.length) { alert('请选择数据'); return; }
    AdminRowCommand('BatchChangeLineShow', { NavigateId: DataList.Fields ? DataList.Fields.NavigateId : -1, IsShow: show, LineIds: ids.join(',') });
}

// A row command that opens a page in a dialog with the row's id as the named field.
function ShowDiag(el, title, url, idName, width, height) {
    JqueryDialog.Open(title, url + (url.indexOf('?') < 0 ? '?' : '&') + idName + '=' + el.getAttribute('BindId'), width, height);
}

// A content list's add and edit commands: the list names no page ('../?option=18&...', 008
// SwichPage gives the edit page only for Modify/Add), the content's edit page takes the fields; a
// 虚拟数据 column's (its content table T_Virtuals, EIMS3_AjaxMethod.GetNaviRelateTable with option
// 内容模块 = 219) is Edit/VirtualAddConent.aspx, as SwichPage gives its type 12.
function ContentEdit(title, url, width, height) {
    var page = AdminAjax('EIMS3_AjaxMethod', 'GetNaviRelateTable', { NavId: (url.match(/nId=(\d+)/) || [])[1], Option: 219 }) == 'T_Virtuals' ? 'VirtualAddConent' : 'ContentEdit';
    JqueryDialog.Open(title, url.replace(/^\.\.\/\?/, '../Edit/' + page + '.aspx?'), width, height);
}

function AddContent(title, url, width, height) {
    ContentEdit(title, url, width, height);
}

// A list's 导出数据 (008 DataField): Edit/OutToExcel.aspx sends the list's rows as a file; it needs the
// option, the column and a file name (the WeChat user lists pass their option and list id), and the list's
// Cnd where its page sets one (the condition as cnd).
function OutputData(option, nId) {
    var f = DataList.Fields || {};
    window.location.href = '/Admin/Edit/OutToExcel.aspx?option=' + (option || f.Option) + '&nId=' + (nId || f.NavigateId)
        + '&dataType=' + (f.DataType || 1) + '&fileName=data' + (f.Cnd ? '&cnd=' + encodeURIComponent(f.Cnd) : '');
}

// The authorised-user list (option 60): a row's 删除 and the tool bar's 批量删除 take the accounts off
// the site (EIMS3_AjaxMethod.DelSiteUser answers "true" or the reason).
function DelSiteUsers(ids) {
    if (!ids || !confirm('确定删除选中的数据吗？')) return;
    var answer = AdminAjax('EIMS3_AjaxMethod', 'DelSiteUser', { EimsIds: ids });
    if (answer != 'true') alert(answer || '删除失败');
    DataList.Refresh();
}

function DelSingle(el) {
    DelSiteUsers(el.getAttribute('BindId'));
}

function DelMoreId() {
    var ids = AdminCheckedIds();
    if (!ids.length) { alert('请选择数据'); return; }
    DelSiteUsers(ids.join(','));
}

// ContentEdit's answer after a save: the message, the dialog closed and the list read again.
function GoToHistory(message, close, typeId, id) {
    if (message) alert(message);
    if (close) JqueryDialog.Close();
    DataList.Refresh();
}

// ContentEdit's answer after a category is saved (with the category's parent list): the list read again.
function RefreshList(parentIdList) {
    DataList.Refresh();
}

var RelMethod = {
    // Removes a chosen related row and keeps the hidden list of chosen ids in step.
    DelTableRow: function (el, listId, valueId) {
        var tr = el.parentNode;
        while (tr && tr.tagName != 'TR') tr = tr.parentNode;
        if (tr) tr.parentNode.removeChild(tr);
        var rows = document.getElementById(listId).getElementsByTagName('tr'), ids = [], i;
        for (i = 0; i < rows.length; i++) if (rows[i].getAttribute('data')) ids.push(rows[i].getAttribute('data'));
        document.getElementById(valueId).value = ids.join(',');
    }
};

// The crop area of an uploaded image, "w:..;h:..;x:..;y:..", kept in the control's hidden field.
function TrimImage(button, clientId, valueId, configId) {
    var field = document.getElementById(valueId);
    var area = prompt('截图区域（宽,高,左,上）', '');
    if (area == null) return;
    var p = area.split(',');
    field.value = p.length == 4 ? 'w:' + p[0] + ';h:' + p[1] + ';x:' + p[2] + ';y:' + p[3] : '';
    document.getElementById(configId).innerHTML = field.value;
}

// The users kept on a column's visit right: the ids of the ticked boxes, posted with the form.
function CancelUserPower(id) {
    var boxes = document.querySelectorAll('input[type=checkbox][BindId]'), ids = [], i;
    for (i = 0; i < boxes.length; i++) if (boxes[i].checked) ids.push(boxes[i].getAttribute('BindId'));
    document.getElementById('selectedIds').value = ids.join(',');
}

// A backup row of BackDataBase: its first cell is the backup file's name.
function AdminBackupName(button) {
    var tr = button.parentNode;
    while (tr && tr.tagName != 'TR') tr = tr.parentNode;
    return tr.cells[0].innerText;
}

function restoreDBS(button) {
    if (!confirm('确定用此备份还原数据库吗？')) return;
    var result = AdminAjax('EIMS3_AjaxMethod', 'RestoreDBS', { FileName: AdminBackupName(button) });
    alert(result === '' ? '数据库还原成功' : (result || '数据库还原失败'));
}

function deleteDBS(button) {
    if (!confirm('确定删除此备份吗？')) return;
    if (AdminAjax('EIMS3_AjaxMethod', 'DeleteDBS', { FileName: AdminBackupName(button) }) == '1') window.location.reload();
}

// A field of the page's address (the first one of that name, case ignored).
function AdminQuery(name) {
    var parts = window.location.search.substring(1).split('&'), i, kv;
    for (i = 0; i < parts.length; i++) {
        kv = parts[i].split('=');
        if (kv[0].toLowerCase() == name.toLowerCase()) return decodeURIComponent((kv[1] || '').replace(/\+/g, ' '));
    }
    return '';
}

// The ids (BindId) of the ticked rows of a list: on the span around a grid's box.
function AdminCheckedIds() {
    var c = DataList.Checks(), ids = [], i;
    for (i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].parentNode.getAttribute('BindId'));
    return ids;
}

// A page of a power group (GroupPower): its access is taken from the group (the group is the address's Id).
function DeletePage(el, id) {
    if (!confirm('确定取消此页面的访问权限吗？')) { if (el.type == 'checkbox') el.checked = true; return; }
    var r = AdminAjax('EIMS3_PageRule', 'DeletePagePowerFromGroup', { groupId: AdminQuery('Id'), powerId: id });
    if (r != 'true') { alert('操作失败'); if (el.type == 'checkbox') el.checked = true; return; }
    var li = el.parentNode;
    while (li && li.tagName != 'LI') li = li.parentNode;
    if (li) li.parentNode.removeChild(li);
}

// A tip box at the mouse: the page's description (url-encoded text) or its preview image.
function AdminTip(html) {
    var tip = document.getElementById('adminTip'), e = window.event;
    if (!tip) {
        tip = document.createElement('div');
        tip.id = 'adminTip';
        tip.style.cssText = 'position:absolute;z-index:1001;background:#ffffe1;border:1px solid #888;padding:4px;max-width:300px';
        document.body.appendChild(tip);
    }
    if (html != null) tip.innerHTML = html;
    tip.style.display = html == null ? 'none' : '';
    if (e && html != null) { tip.style.left = (e.pageX + 12) + 'px'; tip.style.top = (e.pageY + 12) + 'px'; }
}

function mousemove_Desc(text) {
    var div = document.createElement('div');
    div.appendChild(document.createTextNode(decodeURIComponent(String(text).replace(/\+/g, ' '))));
    AdminTip(div.innerHTML);
}

function mouseleave_Desc() {
    AdminTip(null);
}

function mousemove_img(src) {
    if (src) AdminTip('<img src="' + String(src).replace(/"/g, '&quot;') + '" style="max-width:290px" />');
}

function mouseleave_img() {
    AdminTip(null);
}

// A tab of an editor or input control (one per device): shows its container, hides the other tabs' containers.
function ChangeEditTabli(tab, containerId, kind) {
    var tabs = tab.parentNode.childNodes, i, m, box;
    for (i = 0; i < tabs.length; i++) {
        m = tabs[i].getAttribute && /ChangeEditTabli\(this,'([^']+)'/.exec(tabs[i].getAttribute('onclick') || '');
        if (!m) continue;
        box = document.getElementById(m[1]);
        if (box) box.style.display = m[1] == containerId ? '' : 'none';
        tabs[i].className = m[1] == containerId ? 'selected' : '';
    }
}

// A text editor's change (EIMS_TextEditor): the editor's text into the hidden field that its Save reads.
function ComputeInputNums(editor, valueId, containerId) {
    document.getElementById(valueId).value = editor.html();
}

// A power box of BackGPower (the element clicked is the box or the span around it); with fixed the
// box keeps its state. The hidden idList the save reads is "column ids|system ids|" of the boxes left
// unticked: T_BPower keeps the rights taken away (AdminUser/AdminUserGroup.HasNavigateRule).
function ChangePower(el, fixed) {
    var box = el.tagName == 'INPUT' ? el : el.getElementsByTagName('input')[0];
    if (!box) return false;
    if (fixed) { box.checked = !box.checked; return false; }
    var all = document.querySelectorAll('[nId]'), nav = [], sys = [], i, b, p;
    for (i = 0; i < all.length; i++) {
        b = all[i].tagName == 'INPUT' ? all[i] : all[i].getElementsByTagName('input')[0];
        if (!b || b.checked) continue;
        for (p = b; p && !(p.id && p.id.indexOf('naviPower') == 0); p = p.parentNode);
        (p ? nav : sys).push(all[i].getAttribute('nId'));
    }
    var ids = document.getElementById('idList');
    if (ids) ids.value = nav.join(',') + '|' + sys.join(',') + '|';
    return true;
}

// The rows of a tree list below a row (by their ParentId) open or close with its image.
DataList.ListExpendeSub = function (img) {
    var tr = img.parentNode;
    while (tr && tr.tagName != 'TR') tr = tr.parentNode;
    var open = tr.getAttribute('opened') != '1';
    tr.setAttribute('opened', open ? '1' : '0');
    img.src = open ? img.src.replace('line_close_', 'line_open_') : img.src.replace('line_open_', 'line_close_');
    var rows = tr.parentNode.rows, shown = {}, i, pid;
    shown[img.getAttribute('BindId')] = open;
    for (i = 0; i < rows.length; i++) {
        pid = rows[i].getAttribute('ParentId');
        if (pid != null && shown.hasOwnProperty(pid)) {
            rows[i].style.display = shown[pid] ? '' : 'none';
            shown[rows[i].getAttribute('BindId')] = shown[pid] && rows[i].getAttribute('opened') == '1';
        }
    }
};

// A row's order box: edited on a click, shown again when left, digits only.
DataList.ListOrderEdit = function (box) {
    box.className = 'dataList_OrderEdit';
};
DataList.ListOrderShow = function (box) {
    box.className = 'dataList_OrderShow';
};
DataList.ListOrderCheck = function (box) {
    if (/[^\d]/.test(box.value)) box.value = box.value.replace(/[^\d]/g, '');
};
// No server method takes a row's order: the new value stands as the box's shown value.
DataList.ListOrderUpdate = function (box, colName) {
    box.title = box.value;
};

// A row's yes/no box (是否显示 and the other yes/no columns, with the row's BindId): DataListCommon.ListUpdateShow
// stores the column, 1 ticked or 0, for the list's device; it answers "true" or "false,<reason>", and else the box is put back.
DataList.ListCheckUpdate = function (box, field) {
    var f = DataList.Fields;
    var r = AdminAjax('DataListCommon', 'ListUpdateShow', { Option: f.Option, DataType: f.DataType, NavigateId: f.NavigateId,
        UpdateId: box.getAttribute('BindId'), Field: field, Value: box.checked ? 1 : 0 });
    if (r != 'true') { box.checked = !box.checked; alert(AdminRefusal(r, '操作失败')); }
};

// The WeChat follower list's group selects (DataField weixin -5): a row's 移动到 (kind 1) moves that
// follower, the tool bar's 移动组 (2) the ticked ones, into the chosen group (WeixinAjax.ChangeOrderStatus
// answers {result:1,msg:..} or the reason).
function GetMoveUsersGroup(select, kind) {
    var ids = kind == 1 ? [select.getAttribute('BindId')] : AdminCheckedIds();
    if (select.value == '-1') return;
    if (!ids.length) { alert('请选择数据'); select.value = '-1'; return; }
    var r = AdminJson(AdminPageAjax('weixinajax', 'ChangeOrderStatus', { UserIds: ids.join(','), GroupId: select.value }));
    if (r.result != 1) alert(r.msg || '操作失败');
    DataList.Refresh();
}

// The WeChat message lists (a row per follower): 回复 opens the follower's chat window.
function ReplyMsg(userId, name) {
    JqueryDialog.Open('回复 ' + name, '../WeiXin/WeixinChatWindow.aspx?Id=' + userId, 600, 480);
}

// The message lists' 删除 (kind 1: the row) and 批量删除 (2: the ticked rows): WeixinAjax.WeixinDeleteMessage
// takes those followers' messages off the lists ("true" or "false,<reason>").
function List_DelManageList(option, el, kind) {
    var ids = kind == 1 ? [el.getAttribute('BindId')] : AdminCheckedIds();
    if (!ids.length) { alert('请选择数据'); return; }
    if (!confirm('确定删除选中的数据吗？')) return;
    var r = AdminPageAjax('weixinajax', 'WeixinDeleteMessage', { Ids: ids.join(',') });
    if (r != 'true') alert(AdminRefusal(r, '删除失败'));
    DataList.Refresh();
}

// 群发消息: a text typed at the prompt (title) to the followers (WeixinAjax.SendHerdTextMessage, Type 1)
// or the group (Type 2: its WeChat group id is sent to) of the condition.
function HerdTextMessage(title, type, condition) {
    var text = prompt(title, '');
    if (!text) return;
    var r = AdminPageAjax('weixinajax', 'SendHerdTextMessage', { Type: type, GroupIdMaybeUsers: condition, TextContent: text });
    alert(r == 'true' ? '发送成功' : AdminRefusal(r, '发送失败'));
}

// The follower list's 群发消息: to the ticked followers, or with none ticked to all (-1).
function HerdUsersMessage() {
    var ids = AdminCheckedIds();
    HerdTextMessage(ids.length ? '群发消息（选中的用户）' : '群发消息（全部关注用户）', 1, ids.length ? 'Id in (' + ids.join(',') + ')' : '-1');
}

// The group list's (DataField weixin -6) 群发消息: to the row's group.
function HerdGroupMessage(el) {
    HerdTextMessage('群发消息（本组用户）', 2, 'Id=' + el.getAttribute('BindId'));
}

// WeiXinAddTDim (the QR-code list's 添加二维码): WeixinAjax.WeiXinAddTDim makes a permanent QR code of
// the name through WeChat ({result:1,msg:..} or the reason); the list is read again.
function WeiXinAddTDim() {
    var r = AdminJson(AdminPageAjax('weixinajax', 'WeiXinAddTDim', { tdimName: document.getElementById('tdimName').value }));
    if (r.result == 1) window.parent.JqueryDialog.SubmitCompleted('添加成功', 'true', 'true');
    else alert(r.msg || '添加失败');
}

// The QR-code list's 下载 (the row's id) and 批量下载 (-1: the ticked rows): Others/DownLoadFile.aspx
// sends their pictures as a zip (option 3, list -13).
function BatchDownload(id) {
    var ids = id == -1 ? AdminCheckedIds() : [id];
    if (!ids.length) { alert('请选择数据'); return; }
    DownFiles.Download('/Admin/Others/DownLoadFile.aspx?option=3&nId=-13&Id=' + ids.join(','));
}

// WeixinChatWindow: the follower's (the address's Id) messages after the last one shown
// (WeixinAjax.GetUserMsg), and a text sent to the follower (SendMsg answers the messages after it too).
var WeixinChat = {
    LastId: -1,
    Show: function (r) {
        var msgs = AdminJson(r), list = document.getElementById('msgList'), i, div;
        if (msgs.msg) { alert(msgs.msg); return; }
        for (i = 0; i < msgs.length; i++) {
            div = document.createElement('div');
            div.appendChild(document.createTextNode((msgs[i].MsgDirection == 2 ? '回复 ' : '') + msgs[i].DateTime + '：' + (msgs[i].TextContent || msgs[i].Title || msgs[i].FileName)));
            list.appendChild(div);
            WeixinChat.LastId = msgs[i].Id;
        }
    },
    Load: function () {
        WeixinChat.Show(AdminPageAjax('weixinajax', 'GetUserMsg', { UserId: AdminQuery('Id'), LastMsgId: WeixinChat.LastId }));
    },
    Send: function () {
        var box = document.getElementById('msgText');
        if (!box.value) return;
        WeixinChat.Show(AdminPageAjax('weixinajax', 'SendMsg', { UserId: AdminQuery('Id'), GetLastMsgId: WeixinChat.LastId, msg: box.value }));
        box.value = '';
    }
};

// UserPower: the users of the address's Id go into the ticked group of the list.
function User_SetGroup(userIds, containerId) {
    var rows = document.querySelectorAll('tr[BindId]'), i, group = '';
    for (i = 0; i < rows.length; i++) {
        var box = rows[i].querySelector('input[type=checkbox]');
        if (box && box.checked) group = rows[i].getAttribute('BindId');
    }
    if (!group) { alert('请选择权限组'); return; }
    var r = AdminAjax('EIMS3_AjaxMethod', 'User_SetGroup', { UserIds: userIds || AdminQuery('Id'), GroudId: group });
    if (window.parent != window && window.parent.JqueryDialog) window.parent.JqueryDialog.SubmitCompleted(r == 'true' ? '保存成功' : '保存失败', 'true', String(r == 'true'));
    else alert(r == 'true' ? '保存成功' : '保存失败');
}

function ViewOrderDetail(orderId) {
    JqueryDialog.Open('订单详情', '../BusinessManger/OrderDetail.aspx?Id=' + orderId, 800, 500);
}

// OrderSend (订单发货): OrderAjax.SendOrder through the page Ajax handler (PageAjaxHandler, type orderajax)
// with the page's order, the way and company chosen and the number typed; it answers true or its message.
function SendOrder() {
    var no = document.getElementById('IncarriageNo');
    var r = AdminPageAjax('orderajax', 'SendOrder', { id: AdminQuery('Id'), carriageId: document.getElementById('carriageway').value,
        companyId: document.getElementById('companyName').value, carriageNo: no ? no.value : '' }) || '发货失败';
    if (r == 'true' && window.parent != window && window.parent.JqueryDialog) window.parent.JqueryDialog.SubmitCompleted('发货成功', 'true', 'true');
    else alert(r == 'true' ? '发货成功' : r);
}

// A comment row's 删除 (CommentList, DataList comment): EditAjax.DelComment through the page Ajax
// handler (type editajax) with the list's column and the row's BindId; the list is read again.
function DelComment(option, el) {
    if (!confirm('确定删除此数据吗？')) return;
    if (AdminPageAjax('editajax', 'DelComment', { nId: DataList.Fields.NavigateId, lineId: el.getAttribute('BindId') }) != 'true') alert('删除失败');
    DataList.Refresh();
}

// setEncryption (a content row's 访问密码): EditAjax.setEncryption through the page Ajax handler (type editajax)
// stores the password typed for the address's product (and the products of its master); it answers the rows stored, or -1.
function SetEncryption() {
    var r = Number(AdminPageAjax('editajax', 'setEncryption', { encryption: document.getElementById('tbEncryption').value, id: AdminQuery('Id') }));
    if (r > 0 && window.parent != window && window.parent.JqueryDialog) window.parent.JqueryDialog.SubmitCompleted('保存成功', 'true', 'false');
    else alert(r > 0 ? '保存成功' : '保存失败');
}

// VirtualAddConent's 添加: EditAjax.AddProcuts through the page Ajax handler (type editajax) puts the ticked products
// into the 虚拟数据 category chosen (tdVirtualType) for the address's data type; it answers true or its message.
function AddProcuts() {
    var r = AdminPageAjax('editajax', 'AddProcuts', { typeId: document.getElementById('tdVirtualType').value, ids: AdminCheckedIds().join(','), dataType: AdminQuery('dataType') }) || '添加失败';
    if (r == 'true' && window.parent != window && window.parent.JqueryDialog) window.parent.JqueryDialog.SubmitCompleted('添加成功', 'true', 'true');
    else alert(r == 'true' ? '添加成功' : r);
}

// ManagerCheckBind: the code goes to the number or address typed (1 mobile, 2 e-mail); changeBind
// shows the form for another one.
function SendCheckCode(checkType) {
    var r = AdminAjax('EIMS3_AjaxMethod', 'SendCodeSysSet', { CheckType: checkType, MobileOrEmail: document.getElementById('ainmobile').value });
    alert(r == 'true' ? '验证码已发送' : (r || '发送失败'));
}

function changeBind(checkType) {
    var binded = document.getElementById('binded'), binding = document.getElementById('binding');
    if (binded) binded.style.display = 'none';
    if (binding) binding.style.display = '';
    else window.location.href = window.location.href + (window.location.search ? '&' : '?') + 'change=true';
}

// The type lists of a content's type (Type control): the chosen type is the control's value, the
// lists after it go, and the chosen type's sub-types (EIMS3_AjaxMethod.GetSubType) come as a new list.
var TypeList = {
    TypeChange: function (select) {
        var box = select.parentNode, lists = box.querySelectorAll('select.typeList'), i, index = parseInt(select.getAttribute('index'), 10);
        for (i = 0; i < lists.length; i++) if (parseInt(lists[i].getAttribute('index'), 10) > index) box.removeChild(lists[i]);
        var value = select.value, hidden = document.querySelector('input[id$="hdTypeValue"]');
        if (value == '-1' && index > 0) {
            for (i = 0; i < lists.length; i++) if (parseInt(lists[i].getAttribute('index'), 10) == index - 1) value = lists[i].value;
        }
        if (hidden) hidden.value = value;
        if (select.value == '-1') return;
        var subs = AdminJson(AdminAjax('EIMS3_AjaxMethod', 'GetSubType', { Option: AdminQuery('option'), NavigateId: AdminQuery('nId'), TypeId: select.value, DataType: AdminQuery('dataType') || 1 }));
        if (!subs.length) return;
        var next = AdminSelect(subs, '-1');
        next.className = 'typeList';
        next.setAttribute('index', index + 1);
        next.onchange = function () { TypeList.TypeChange(this); };
        box.appendChild(next);
    }
};

// The department list of the chosen department type (EIMS3_AjaxMethod.GetDepartments) in the area's list box.
var Department = {
    GetSubType: function (select, listId) {
        var list = document.getElementById(listId);
        list.innerHTML = '';
        if (!/^\d+$/.test(select.value)) return;
        list.appendChild(AdminSelect(AdminJson(AdminAjax('EIMS3_AjaxMethod', 'GetDepartments', { TypeId: select.value })), ''));
    }
};

// The answers of GetSubType/GetDepartments are script literals: [{Id:1,Name:'..'},...].
function AdminJson(text) {
    try { return text ? new Function('return ' + text)() || [] : []; } catch (e) { return []; }
}

function AdminSelect(items, emptyValue) {
    var s = document.createElement('select'), i;
    s.options.add(new Option('请选择', emptyValue));
    for (i = 0; i < items.length; i++) s.options.add(new Option(items[i].Name, items[i].Id));
    return s;
}

// AddCloumn: the chosen edit type's description shows as the list's tip, and its own settings
// block (the element named by the option's init) shows alone.
function ChangeSelect() {
    var select = document.getElementById('editType'), i, el, opt = select.options[select.selectedIndex];
    select.title = opt ? opt.getAttribute('tip') || '' : '';
    for (i = 0; i < select.options.length; i++) {
        el = document.getElementById(select.options[i].getAttribute('init'));
        if (el) el.style.display = select.options[i] == opt ? '' : 'none';
    }
}

// The watermark control: its settings open and close; type 0 is an image mark, 1 a text mark.
function OpenWaterMark(el, setId, typeId) {
    var set = document.getElementById(setId);
    set.style.display = set.style.display == 'none' ? '' : 'none';
    var type = document.getElementById(typeId);
    if (type && type.onchange) type.onchange();
}

// ImageWaterMark: the chosen column's types (EIMS3_AjaxMethod.GetAllType, option 菜单模块 214) fill
// 类别; the chosen type goes to hdSelectTypeValue, which the server reads (-1: all the column's types).
function GetType(select) {
    var list = document.getElementById('typeList'), hidden = document.getElementById('hdSelectTypeValue'), types = [], i;
    if (select.value != '-1') types = AdminJson(AdminAjax('EIMS3_AjaxMethod', 'GetAllType', { Option: 214, NavigateId: select.value, DataType: AdminQuery('dataType') || 1 }));
    list.options.length = 0;
    list.options.add(new Option('请选择类别', '-1'));
    for (i = 0; i < types.length; i++) list.options.add(new Option(types[i].Name, types[i].Id));
    list.onchange = function () { hidden.value = this.value; };
    hidden.value = '-1';
}

function ChangeWaterType(select, textId, imageId) {
    document.getElementById(textId).style.display = select.value == '1' ? '' : 'none';
    document.getElementById(imageId).style.display = select.value == '0' ? '' : 'none';
}

// ManagerInfo: the verification dialog (ManagerCheckBind) of the e-mail or mobile; 0 when it is
// verified already (a change), 1 when not.
function AdminCheckBind(type, state) {
    var field = document.querySelector('[id$="' + (type == 'email' ? 'Email' : 'Mobile') + '"]');
    var number = field ? (field.value || field.innerText || '') : '';
    JqueryDialog.Open(type == 'email' ? '邮箱验证' : '手机验证', '/Admin/ManagerCheckBind.aspx?type=' + type + '&change=' + (state == 0) + '&number=' + encodeURIComponent(number), 500, 300);
}

function CheckEmail(state) {
    AdminCheckBind('email', state);
}

function CheckMobile(state) {
    AdminCheckBind('mobile', state);
}

// A related column's choice: SelectRelData in a dialog with the column's relation (its list's
// config attribute, url-encoded already) for the address's option and column.
RelMethod.SelectRelData = function (button, listId, valueId) {
    RelMethod.Target = { list: listId, value: valueId };
    var holder = button.parentNode.querySelector('[config]') || document.querySelector('[config]');
    JqueryDialog.Open('选择关联数据', 'SelectRelData.aspx?config=' + (holder ? holder.getAttribute('config') : '') + '&option=' + AdminQuery('option')
        + '&nId=' + AdminQuery('nId') + '&dataType=' + (AdminQuery('dataType') || 1), 800, 450);
};

// SelectRelData's 确定: the chosen category goes to the opening field's list and hidden ids
// (one row unless the relation is multi-select), as the field itself writes its rows.
RelMethod.Choose = function () {
    var list = document.getElementById('listFristType'), p = window.parent;
    if (!list || list.value == '-1') { alert('请选择类别'); return; }
    var multi = document.getElementById('hdIsMuiltSelect').value == '1', t = p.RelMethod.Target;
    var table = p.document.getElementById(t.list), field = p.document.getElementById(t.value);
    if (!multi) while (table.rows.length) table.deleteRow(0);
    var tr = table.insertRow(-1);
    tr.setAttribute('data', list.value);
    tr.insertCell(-1).innerHTML = list.value;
    tr.insertCell(-1).appendChild(document.createTextNode(list.options[list.selectedIndex].text));
    tr.insertCell(-1).innerHTML = '<span style="cursor:pointer" onclick="RelMethod.DelTableRow(this,\'' + t.list + '\',\'' + t.value + '\')">删除</span>';
    var ids = [], i;
    for (i = 0; i < table.rows.length; i++) ids.push(table.rows[i].getAttribute('data'));
    field.value = ids.join(',');
    p.JqueryDialog.Close();
};

// The image list of a content (EIMS_MultiImage): the hidden field holds its entries ("file|..."
// by commas) in the order of the rows' order boxes; a deleted image leaves the list.
var ReleImages = {
    Rows: function (tableId) {
        var rows = document.getElementById(tableId).rows, list = [], i;
        for (i = 1; i < rows.length; i++) list.push(rows[i]);
        return list;
    },
    ResetImageList: function (hiddenId, tableId) {
        var rows = ReleImages.Rows(tableId), table = document.getElementById(tableId), i;
        rows.sort(function (a, b) { return (parseInt(a.cells[0].getElementsByTagName('input')[0].value, 10) || 0) - (parseInt(b.cells[0].getElementsByTagName('input')[0].value, 10) || 0); });
        var entries = [];
        for (i = 0; i < rows.length; i++) { rows[i].parentNode.appendChild(rows[i]); entries.push(rows[i].cells[1].innerText); }
        document.getElementById(hiddenId).value = entries.join(',');
    },
    DeleteFile: function (el, img, hiddenId, tableId) {
        if (!confirm('确定删除此图片吗？')) return;
        var tr = el.parentNode;
        while (tr && tr.tagName != 'TR') tr = tr.parentNode;
        tr.parentNode.removeChild(tr);
        ReleImages.ResetImageList(hiddenId, tableId);
    }
};

// The power group list's 批量删除: the ticked groups (EIMS3_AjaxMethod.DelGroup takes their ids by commas).
function DelMoreGroup() {
    var ids = AdminCheckedIds();
    if (!ids.length) { alert('请选择数据'); return; }
    if (confirm('确定删除选中的权限组吗？')) AdminRowCommand('DelGroup', { GroupIds: ids.join(',') });
}

// NotilyOrder's save: the texts of the ticked order states (an unticked one is saved empty);
// saveType 1 is the short messages, 2 the e-mails as "title###content", the content from the
// state's editor (EIMS3_AjaxMethod.FoundbuttonSubmitOrder).
function FoundbuttonSubmitOrder(saveType) {
    var data = { SaveType: saveType }, states = ['Payment', 'Already', 'Despatch', 'Confirm', 'Finish'], i;
    var editors = ['KindEditor1', 'KindEditor9', 'KindEditor2', 'KindEditor3', 'KindEditor4'];
    for (i = 0; i < states.length; i++) {
        if (saveType == 2) data['Email' + states[i]] = document.getElementById('chkEmail' + states[i]).checked ? document.getElementById('titleEmail' + states[i]).value + '###' + document.getElementById(editors[i] + '_dfEditorValue').value : '';
        else data['Msg' + states[i]] = document.getElementById('chkMsg' + states[i]).checked ? document.getElementById('contMsg' + states[i]).value : '';
    }
    alert(AdminAjax('EIMS3_AjaxMethod', 'FoundbuttonSubmitOrder', data) == 'true' ? '保存成功' : '保存失败');
}

// DataPwsSet: the check code goes to the chosen mobile (CheckType 1) or e-mail (2) of the list,
// whose items are "手机验证(..)" / "邮箱验证(..)" with the address as value.
function SendCodeData(selectId, tipId) {
    var select = document.getElementById(selectId);
    if (!select || select.selectedIndex < 0) { alert('请选择验证类型'); return; }
    var mobile = select.options[select.selectedIndex].text.indexOf('手机') == 0;
    var r = AdminAjax('EIMS3_AjaxMethod', 'SendCodeData', { CheckType: mobile ? 1 : 2, Account: select.value });
    document.getElementById(tipId).innerHTML = mobile ? '点击获取手机安全校验码' : '点击获取邮箱安全校验码';
    alert(r == 'true' ? '验证码已发送' : (r || '发送失败'));
}

// The visit figures (EIMS3_AjaxMethod.StartVisitSum/GetVisitSum): "mobile today|today|history",
// or 1 while the summary is being fetched, 2 when there is none, -1 on an error.
function VisitSum(mobileId, todayId, historyId) {
    var show = function (r) {
        if (r == '1') { setTimeout(function () { AdminAjax('EIMS3_AjaxMethod', 'GetVisitSum', {}, show); }, 1000); return; }
        var v = r && r.indexOf('|') > 0 ? r.split('|') : [r == '2' ? '0' : '--', r == '2' ? '0' : '--', r == '2' ? '0' : '--'];
        document.getElementById(mobileId).innerHTML = v[0];
        document.getElementById(todayId).innerHTML = v[1];
        document.getElementById(historyId).innerHTML = v[2];
    };
    AdminAjax('EIMS3_AjaxMethod', 'StartVisitSum', {}, show);
}

// The image-text editor (WeiXinUploadImgText): its rows (标题, 图片文件名, 描述) are kept in the
// hidden content as "index***title***file***description" joined by "###", the first row the cover.
var ImgText = {
    AddRow: function (tableId, values) {
        var tr = document.getElementById(tableId).insertRow(-1), i;
        for (i = 0; i < 3; i++) {
            var box = document.createElement('input');
            box.type = 'text';
            box.value = values ? values[i] || '' : '';
            tr.insertCell(-1).appendChild(box);
        }
    },
    Load: function (tableId, contentId) {
        var text = document.getElementById(contentId).value, items = text ? text.split('###') : [''], i;
        for (i = 0; i < items.length; i++) ImgText.AddRow(tableId, items[i] ? items[i].split('***').slice(1) : null);
    },
    Save: function (tableId, contentId) {
        var rows = document.getElementById(tableId).rows, items = [], i;
        for (i = 1; i < rows.length; i++) {
            var v = [], boxes = rows[i].getElementsByTagName('input'), k;
            for (k = 0; k < 3; k++) v.push(boxes[k].value.replace(/\*\*\*|###/g, ''));
            if (v.join('')) items.push(items.length + '***' + v.join('***'));
        }
        document.getElementById(contentId).value = items.join('###');
        return true;
    }
};
