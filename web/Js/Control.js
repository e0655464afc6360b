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
