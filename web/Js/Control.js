// The client functions that the site's controls write calls to (CyteNex_Paging's "GO" button).
function CyteNexPaging(url, e, el, dataId, method, key, goId) {
    if (goId) {
        url = url.replace(new RegExp('([?&]' + key + '=)[^&]*'), '$1' + encodeURIComponent(document.getElementById(goId).value));
    }
    window.location = url;
}
