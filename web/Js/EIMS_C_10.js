// The client side of EIMS_C_10 (sliding pictures), as its Init (part 007) writes it: the big
// picture (<tag>_BigImageDiv) shows the strip's first picture; a thumbnail (on the event that
// ChangeImageWay names) or an arrow changes it; with AutoRoll="true" it moves on by itself every
// AutoRollTime seconds. The strip slides RollSpeed pixels a step to the picture shown, and with
// RunRepeat="true" the last picture is followed by the first.
function EIMS_C_10(tag) {
    var paras = document.getElementById(tag + '_Paras'), list = document.getElementById(tag + '_ImageList'),
        big = document.getElementById(tag + '_BigImageDiv'), thumbs = list.querySelectorAll('img[id^="' + tag + '_IMG"]'),
        v = /V$/.test(list.className), side = v ? 'top' : 'left', scroll = v ? 'scrollTop' : 'scrollLeft',
        img = document.createElement('img'), cur = 0, timer = null;
    function para(name) { return paras.getAttribute(name); }
    function show(i) {
        if (i < 0 || i >= thumbs.length) {
            if (para('RunRepeat') != 'true') return;
            i = (i + thumbs.length) % thumbs.length;
        }
        cur = i;
        img.src = thumbs[i].src;
        // The strip slides until the thumbnail is at its start (or as far as it goes).
        var max = v ? list.scrollHeight - list.clientHeight : list.scrollWidth - list.clientWidth,
            to = Math.max(0, Math.min(max, list[scroll] + thumbs[i].getBoundingClientRect()[side] - list.getBoundingClientRect()[side])),
            step = parseInt(para('RollSpeed'), 10) || 10;
        clearInterval(timer);
        timer = setInterval(function () {
            var d = to - list[scroll];
            list[scroll] += Math.abs(d) < step ? d : (d < 0 ? -step : step);
            if (Math.abs(d) <= step) clearInterval(timer);
        }, 20);
    }
    if (!thumbs.length) return;
    img.style.width = para('SWidth') + 'px';
    big.appendChild(img);
    for (var i = 0; i < thumbs.length; i++) {
        thumbs[i].addEventListener(para('ChangeImageWay') || 'click', (function (n) { return function () { show(n); }; })(i));
    }
    document.getElementById(tag + '_ScrollButtonsLeft').onclick = function () { show(cur - 1); };
    document.getElementById(tag + '_ScrollButtonsRight').onclick = function () { show(cur + 1); };
    if (para('AutoRoll') == 'true') {
        setInterval(function () { show(cur + 1); }, (parseInt(para('AutoRollTime'), 10) || 3) * 1000);
    }
    show(0);
}

document.addEventListener('DOMContentLoaded', function () {
    var p = document.querySelectorAll('p[id^="EIMS_C_10_"][id$="_Paras"]');
    for (var i = 0; i < p.length; i++) EIMS_C_10(p[i].id.replace(/_Paras$/, ''));
});
