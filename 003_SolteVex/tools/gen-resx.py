#!/usr/bin/env python3
"""Writes the blank placeholder resources of part 003 (the original images are not part of the code).

  gen-resx.py props                 -> src/Properties/Resources.resx (every Properties.Resources name the code uses)
  gen-resx.py form src/X.Designer.cs  -> src/X.resx (every resources.GetObject key of that form)

Images are the one blank PNG / ICO in src/Resources/; names that the code reads as XML/HTML text are strings.
"""
import os, re, struct, sys, zlib, glob, base64

HERE = os.path.dirname(os.path.abspath(__file__))
ROOT = os.path.normpath(os.path.join(HERE, '..'))
SRC = os.path.join(ROOT, 'src')
BMP = 'System.Drawing.Bitmap, System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a'
ICO = 'System.Drawing.Icon, System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a'
# Text resources: name -> value (the smallest document their readers accept).
TEXT = {'ControlTypes': '<Items />', 'ToolBox': '<ToolBox />', 'DataListEditHTML': ''}
# The designer's tool box data is a file of its own.
with open(os.path.join(SRC, 'Resources', 'ToolBox.xml'), encoding='utf-8') as f:
    TEXT['ToolBox'] = f.read()

HEAD = '''<?xml version="1.0" encoding="utf-8"?>
<root>
  <resheader name="resmimetype"><value>text/microsoft-resx</value></resheader>
  <resheader name="version"><value>2.0</value></resheader>
  <resheader name="reader"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <resheader name="writer"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>
  <assembly alias="System.Windows.Forms" name="System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089" />
'''


def png(w, h):
    raw = b''.join(b'\x00' + b'\x00\x00\x00\x00' * w for _ in range(h))
    def ch(t, d):
        return struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d) & 0xffffffff)
    return b'\x89PNG\r\n\x1a\n' + ch(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 6, 0, 0, 0)) + ch(b'IDAT', zlib.compress(raw)) + ch(b'IEND', b'')


def ico(n):
    # one n x n 32-bit BMP image, fully transparent
    xor = b'\x00\x00\x00\x00' * n * n
    andm = b'\x00' * (((n + 31) // 32) * 4 * n)
    bih = struct.pack('<IiiHHIIiiII', 40, n, 2 * n, 1, 32, 0, len(xor) + len(andm), 0, 0, 0, 0)
    img = bih + xor + andm
    return struct.pack('<HHH', 0, 1, 1) + struct.pack('<BBBBHHII', n, n, 0, 0, 1, 32, len(img), 22) + img


def imagelist(n, cx=16, cy=16):
    """A serialized ImageListStreamer (BinaryFormatter) holding n blank cx x cy images: its Data is
    "MSFt" + run-length pairs of an image list header and one 24-bit bitmap of the n images in a row."""
    w = cx * n
    stride = (w * 3 + 3) & ~3
    bits = b'\xff' * (stride * cy)
    bmp = b'BM' + struct.pack('<IHHI', 54 + len(bits), 0, 0, 54) + struct.pack('<IiiHHIIiiII', 40, w, cy, 1, 24, 0, 0, 0, 0, 0, 0) + bits
    head = struct.pack('<HHHHHHHIH4h', 0x4C49, 0x101, n, n, 4, cx, cy, 0xFFFFFFFF, 0x18, -1, -1, -1, -1)
    raw = head + bmp
    rle = bytearray(b'MSFt')
    i = 0
    while i < len(raw):
        j = i
        while j < len(raw) and j - i < 255 and raw[j] == raw[i]:
            j += 1
        rle += bytes([j - i, raw[i]])
        i = j

    def lps(t):
        b = t.encode('utf-8')
        return bytes([len(b)]) + b
    lib = 'System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089'
    data = (b'\x00' + struct.pack('<iiii', 1, -1, 1, 0)
            + b'\x0c' + struct.pack('<i', 2) + lps(lib)
            + b'\x05' + struct.pack('<i', 1) + lps('System.Windows.Forms.ImageListStreamer') + struct.pack('<i', 1) + lps('Data')
            + bytes([7, 2]) + struct.pack('<i', 2)
            + b'\x09' + struct.pack('<i', 3)
            + b'\x0f' + struct.pack('<ii', 3, len(rle)) + bytes([2]) + bytes(rle)
            + b'\x0b')
    return base64.b64encode(data).decode('ascii')


def ensure_files():
    d = os.path.join(SRC, 'Resources')
    os.makedirs(d, exist_ok=True)
    with open(os.path.join(d, 'blank.png'), 'wb') as f:
        f.write(png(16, 16))
    with open(os.path.join(d, 'blank.ico'), 'wb') as f:
        f.write(ico(16))


def esc(s):
    return s.replace('&', '&amp;').replace('<', '&lt;').replace('>', '&gt;')


def write(path, entries):
    rel = os.path.relpath(os.path.join(SRC, 'Resources'), os.path.dirname(path)).replace('/', '\\')
    out = [HEAD]
    for name, kind in entries:
        if kind == 'text':
            out.append('  <data name="%s" xml:space="preserve"><value>%s</value></data>\n' % (esc(name), esc(TEXT.get(name, ''))))
        elif kind.startswith('imagelist:'):
            out.append('  <data name="%s" mimetype="application/x-microsoft.net.object.binary.base64"><value>%s</value></data>\n' % (esc(name), imagelist(int(kind[10:]))))
        else:
            f, t = ('blank.ico', ICO) if kind == 'icon' else ('blank.png', BMP)
            out.append('  <data name="%s" type="System.Resources.ResXFileRef, System.Windows.Forms"><value>%s\\%s;%s</value></data>\n' % (esc(name), rel, f, t))
    out.append('</root>\n')
    with open(path, 'w', encoding='utf-8') as fh:
        fh.write(''.join(out))


def props():
    names = set()
    for p in glob.glob(os.path.join(SRC, '**', '*.cs'), recursive=True):
        names.update(re.findall(r'(?<!\w)Resources\.([^\W\d]\w*)', open(p, encoding='utf-8', errors='replace').read()))
    names.discard('ResourceManager'); names.discard('Culture')
    entries = [(n, 'text' if n in TEXT else 'image') for n in sorted(names)]
    write(os.path.join(SRC, 'Properties', 'Resources.resx'), entries)
    designer(entries)
    return entries


def designer(entries):
    out = [DHEAD]
    for n, k in entries:
        if k == 'text':
            out.append(DSTR % (n, n))
        else:
            out.append(DBMP % (n, n))
    out.append('    }\n}\n')
    with open(os.path.join(SRC, 'Properties', 'Resources.Designer.cs'), 'w', encoding='utf-8') as fh:
        fh.write(''.join(out))


DHEAD = '''//------------------------------------------------------------------------------
// Strongly typed access to src/Properties/Resources.resx (written by tools/gen-resx.py).
// The images are blank placeholders: the original pictures are not part of the code.
//------------------------------------------------------------------------------

namespace SolteVex.Properties {
    using System;


    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SolteVex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
'''
DBMP = '''
        internal static System.Drawing.Bitmap %s {
            get {
                object obj = ResourceManager.GetObject("%s", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
'''
DSTR = '''
        internal static string %s {
            get {
                return ResourceManager.GetString("%s", resourceCulture);
            }
        }
'''



def forms():
    """One .resx per form class (keys of all its files: the class may have two versions), beside its first file.
    Prints the csproj lines that embed them."""
    import collections
    groups = collections.OrderedDict()
    for path in sorted(glob.glob(os.path.join(SRC, '**', '*.cs'), recursive=True)):
        text = open(path, encoding='utf-8', errors='replace').read()
        m = re.search(r'ComponentResourceManager\(typeof\(([A-Za-z_.]+)\)\)', text)
        if not m:
            continue
        cls = m.group(1)
        if '.' not in cls:
            ns = re.search(r'^\s*namespace ([A-Za-z_.]+)', text, re.M)
            cls = (ns.group(1) + '.' if ns else '') + cls
        groups.setdefault(cls, []).append(path)
    lines = []
    for cls, paths in groups.items():
        entries = {}
        for path in paths:
            text = open(path, encoding='utf-8', errors='replace').read()
            for cast, key in re.findall(r'\(\(([A-Za-z.]+)\)\(resources\.GetObject\("([^"]+)"\)\)\)', text):
                if cast.endswith('ImageListStreamer'):
                    entries[key] = imagelist_kind(text, key)
                    continue
                entries[key] = 'icon' if cast.endswith('Icon') else 'image'
            for key in re.findall(r'resources\.GetString\("([^"]+)"\)', text):
                entries[key] = 'text'
        base = re.sub(r'(\.(Designer|Designed|\d+))*\.cs$', '', paths[0])
        write(base + '.resx', sorted(entries.items()))
        rel = os.path.relpath(base + '.resx', ROOT).replace(os.sep, '/')
        lines.append('    <EmbeddedResource Include="%s" LogicalName="%s.resources" />' % (rel, cls))
    return lines


def imagelist_kind(text, key):
    # "imageList1.ImageStream": as many images as the designer gives key names (SetKeyName), at least one
    field = key.rsplit('.', 1)[0]
    n = len(re.findall(r'\b' + re.escape(field) + r'\.Images\.SetKeyName\(', text))
    return 'imagelist:%d' % max(n, 1)


def form(designer):
    text = open(designer, encoding='utf-8', errors='replace').read()
    entries = {}
    for cast, key in re.findall(r'\(\(([A-Za-z.]+)\)\(resources\.GetObject\("([^"]+)"\)\)\)', text):
        entries[key] = imagelist_kind(text, key) if cast.endswith('ImageListStreamer') else ('icon' if cast.endswith('Icon') else 'image')
    for key in re.findall(r'resources\.GetString\("([^"]+)"\)', text):
        entries[key] = 'text'
    base = re.sub(r'(\.Designer)?(\.\d+)*\.cs$', '', designer)
    write(base + '.resx', sorted(entries.items()))
    return base + '.resx'


if __name__ == '__main__':
    ensure_files()
    if sys.argv[1] == 'forms':
        print('\n'.join(forms()))
    elif sys.argv[1] == 'props':
        for n, k in props():
            print(n, k)
    else:
        for d in sys.argv[2:]:
            print(form(d))
