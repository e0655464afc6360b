/*
 * 后台页面的客户端函数：服务端代码（parts 005、008、001）写出的链接和按钮调用的函数，
 * 由框架页、左侧菜单和写出这些调用的页面引入。后台 Ajax 经 /Admin/AjaxMethod.ashx?class=类&method=方法。
 */

// POST data (an object of request fields) to a back office Ajax method; with a callback the call is
// asynchronous and the callback gets the answer text, otherwise the answer text is returned.
function AdminAjax(cls, method, data, callback) {
    var body = [], k;
    for (k in data || {}) {
        if (data.hasOwnProperty(k)) body.push(encodeURIComponent(k) + '=' + encodeURIComponent(data[k]));
    }
    var x = new XMLHttpRequest(), async = typeof callback == 'function';
    x.open('POST', '/Admin/AjaxMethod.ashx?class=' + cls + '&method=' + method, async);
    x.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded; charset=utf-8');
    if (async) x.onreadystatechange = function () { if (x.readyState == 4) callback(x.status == 200 ? x.responseText : null); };
    x.send(body.join('&'));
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
    // The list of the option, column and data type that the page's address names, unless the
    // fields given name others.
    Load: function (container, fields) {
        DataList.Container = typeof container == 'string' ? document.getElementById(container) : container;
        var q = {}, parts = window.location.search.substring(1).split('&'), i, kv, k;
        for (i = 0; i < parts.length; i++) { kv = parts[i].split('='); q[kv[0].toLowerCase()] = decodeURIComponent(kv[1] || ''); }
        DataList.Fields = { Option: q.option, NavigateId: q.nid, DataType: q.datatype || 1, PageSize: 20, PageIndex: 1, EnablePaging: true };
        for (k in fields || {}) DataList.Fields[k] = fields[k];
        DataList.Refresh();
    },
    Refresh: function () {
        if (!DataList.Fields) { window.location.reload(); return; }
        AdminAjax('DataList', 'Get', DataList.Fields, function (html) {
            DataList.Container.innerHTML = html == null ? '读取数据失败' : html;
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
    Checks: function () {
        return document.querySelectorAll('input[type=checkbox][BindId]');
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
        }, function () { DataList.Refresh(); });
    },
    DelMultiLines: function (option) {
        var c = DataList.Checks(), ids = [], i;
        for (i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].getAttribute('BindId'));
        if (!ids.length || !confirm('确定删除选中的数据吗？')) return;
        AdminAjax('DataList', 'Delete', {
            Option: option, DeleteId: ids.join(','),
            NavigateId: DataList.Fields ? DataList.Fields.NavigateId : -1,
            DataType: DataList.Fields ? DataList.Fields.DataType : 1
        }, function () { DataList.Refresh(); });
    }
};

// A list row's command (the element carries its row's BindId): the answer is "true" or "false,<reason>".
function AdminRowCommand(method, data) {
    var r = AdminAjax('EIMS3_AjaxMethod', method, data);
    if (r == 'true') DataList.Refresh();
    else alert(r ? r.replace(/^false,?/, '') || '操作失败' : '操作失败');
}

// An order row's status list: the chosen status for that order.
function ChangeOrderStatus(select) {
    AdminRowCommand('ChangeOrderStatus', { Id: select.getAttribute('BindId'), Status: select.value });
}

// A pay way row's pause/resume link.
function ChangePayWayStatus(link) {
    AdminRowCommand('ChangePayWayStatus', { Id: link.getAttribute('BindId') });
}

// A power group row's delete link.
function DelGroup(link) {
    if (confirm('确定删除此权限组吗？')) AdminRowCommand('DelGroup', { GroupIds: link.getAttribute('BindId') });
}

// Shows or hides the ticked rows of a content list on the site.
function BatchChangeLineShow(show) {
    var c = DataList.Checks(), ids = [], i;
    for (i = 0; i < c.length; i++) if (c[i].checked) ids.push(c[i].getAttribute('BindId'));
    if (!ids.length) { alert('请选择数据'); return; }
    AdminRowCommand('BatchChangeLineShow', { NavigateId: DataList.Fields ? DataList.Fields.NavigateId : -1, IsShow: show, LineIds: ids.join(',') });
}

// A row command that opens a page in a dialog with the row's id as the named field.
function ShowDiag(el, title, url, idName, width, height) {
    JqueryDialog.Open(title, url + (url.indexOf('?') < 0 ? '?' : '&') + idName + '=' + el.getAttribute('BindId'), width, height);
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
