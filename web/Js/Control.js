// The client functions that the site's controls write calls to (CyteNex_Paging's "GO" button:
// the typed page number goes into the page parameter of the address it is given).
function CyteNexPaging(url, e, el, dataId, method, key, goId) {
    if (goId) {
        var value = encodeURIComponent(document.getElementById(goId).value);
        var param = new RegExp('([?&]' + key + '=)[^&]*');
        url = param.test(url) ? url.replace(param, '$1' + value) : url + (url.indexOf('?') < 0 ? '?' : '&') + key + '=' + value;
    }
    window.location = url;
}

// CyteNex_ImageButton's client check (onclick): its items, URL-encoded, are "<kind>|"<text box id>"|<message>&"
// (kind 1: not empty); a text box that fails shows its message and the post stops.
function SolteVex_Check(items) {
    items = decodeURIComponent(items.replace(/\+/g, ' ')).split('&');
    for (var i = 0; i < items.length; i++) {
        var item = items[i].split('|'), box = item.length > 2 && document.getElementById(item[1].replace(/^\s*"|"\s*$/g, ''));
        if (box && item[0].trim() == '1' && !box.value.trim()) { alert(item[2].trim()); box.focus(); return false; }
    }
    return true;
}
