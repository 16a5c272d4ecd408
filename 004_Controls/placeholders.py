#!/usr/bin/env python3
"""Writes src/SystemResources/GlobalControlResources.resx with a blank placeholder for every entry
that GlobalControlResources.Designer.cs declares: a transparent PNG with a grey frame for each
Bitmap (24x24 for the two Testbed pictures, 16x16 for the rest), an icon of the same kind for each
Icon, and an empty string for each string. The pictures themselves are not in the project.

Usage: python3 004_Controls/placeholders.py   (run again when the Designer gains an entry)
"""
import base64, os, re, struct, zlib

HERE = os.path.dirname(os.path.abspath(__file__))
DESIGNER = os.path.join(HERE, "src", "SystemResources", "GlobalControlResources.Designer.cs")
RESX = os.path.join(HERE, "src", "SystemResources", "GlobalControlResources.resx")
LARGE = {"execute_method": 24, "execute_method_down": 24}  # TestbedImageList: 24x24
DRAWING = "System.Drawing, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"


def pixels(n, order):
    """Rows of 8-bit pixels in the given channel order, top row first: transparent with a grey
    one-pixel frame."""
    grey = dict(r=160, g=160, b=160, a=255)
    return [bytes(v for x in range(n) for v in
                  ([grey[c] for c in order] if x in (0, n - 1) or y in (0, n - 1) else [0] * 4))
            for y in range(n)]


def png(n):
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))
    rows = b"".join(b"\0" + row for row in pixels(n, "rgba"))
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", n, n, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(rows, 9)) + chunk(b"IEND", b""))


def ico(n):
    """An icon file with one 32-bit image (BMP inside, bottom row first, empty AND mask)."""
    mask_row = ((n + 31) // 32) * 4
    bmp = (struct.pack("<IiiHHIIiiII", 40, n, 2 * n, 1, 32, 0, 0, 0, 0, 0, 0)
           + b"".join(reversed(pixels(n, "bgra"))) + bytes(mask_row * n))
    return struct.pack("<HHH", 0, 1, 1) + struct.pack("<BBBBHHII", n, n, 0, 0, 1, 32, len(bmp), 22) + bmp


def entry(name, kind):
    if kind == "string":
        return '  <data name="%s" xml:space="preserve">\n    <value />\n  </data>\n' % name
    n = LARGE.get(name, 16)
    data = base64.b64encode(png(n) if kind == "Bitmap" else ico(n)).decode()
    return ('  <data name="%s" type="System.Drawing.%s, %s" mimetype="application/x-microsoft.net.object.bytearray.base64">\n'
            '    <value>%s</value>\n  </data>\n' % (name, kind, DRAWING, data))


def main():
    src = open(DESIGNER, encoding="utf-8-sig").read()
    entries = re.findall(r"public static (?:System\.Drawing\.(Bitmap|Icon)|(string)) (\w+) \{", src)
    body = "".join(entry(name, kind or "string") for kind, string_kind, name in entries)
    with open(RESX, "w", encoding="utf-8", newline="\r\n") as f:
        f.write('<?xml version="1.0" encoding="utf-8"?>\n<root>\n'
                '  <resheader name="resmimetype">\n    <value>text/microsoft-resx</value>\n  </resheader>\n'
                '  <resheader name="version">\n    <value>2.0</value>\n  </resheader>\n'
                '  <resheader name="reader">\n    <value>System.Resources.ResXResourceReader, System.Windows.Forms, '
                'Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>\n  </resheader>\n'
                '  <resheader name="writer">\n    <value>System.Resources.ResXResourceWriter, System.Windows.Forms, '
                'Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value>\n  </resheader>\n'
                + body + '</root>\n')
    print("%d entries -> %s" % (len(entries), RESX))


if __name__ == "__main__":
    main()
