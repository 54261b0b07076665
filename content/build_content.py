#!/usr/bin/env python3
"""Build BLANK PLACEHOLDER content for DESTRUCTION TANK (MonoGame DesktopGL).

The game's real art, models and fonts are not in the repository. This script
writes stand-ins under OUTDIR/Content/... with every name the code loads
(see shared CONTENT.md §1), so the game can start and draw something:

  * 111 textures: flat colours (a few are frames, bars or a cross), written
    directly as .xnb (Texture2DReader, SurfaceFormat.Color, 1 mip level).
  * 30 models: a box, a flat 2000x2000 floor (stages/arenas) or a unit quad
    (billboard), written directly as .xnb (ModelReader with a VertexBuffer
    Position+Normal+TextureCoordinate, a 16-bit IndexBuffer and a BasicEffect).
    MonoGame's mgcb model importer (libassimp) does not run on aarch64.
  * 3 SpriteFonts (font_12, font_14, font_24) from content/*.spritefont,
    built by the dotnet local tool dotnet-mgcb 3.8.3 (.config/dotnet-tools.json).
  * XACT audio via content/xact.py (write_xact).

Usage:   python3 content/build_content.py OUTDIR     (e.g. bin/Debug/net10.0)
Needs:   python3 (standard library only), the .NET SDK; fonts-dejavu-core,
         fonts-ipafont-gothic, fontconfig; on aarch64 also libfreetype-dev and
         libfreeimage-dev (mgcb ships those natives for linux-x64 only).
Files whose bytes are unchanged are not rewritten; mgcb keeps its own
incremental state in obj/mgcb under the repository root.
"""
import math
import os
import struct
import subprocess
import sys

HERE = os.path.dirname(os.path.abspath(__file__))
REPO = os.path.dirname(HERE)
GFX = ", Microsoft.Xna.Framework.Graphics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=842cf8be1e50ab8c"
written = skipped = 0


def put(path, data):
    """Write data to path unless the file already holds exactly these bytes."""
    global written, skipped
    try:
        if os.path.getsize(path) == len(data):
            with open(path, "rb") as f:
                if f.read() == data:
                    skipped += 1
                    return
    except OSError:
        pass
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(data)
    written += 1


def v7(n):  # 7-bit encoded int (BinaryWriter.Write7BitEncodedInt)
    out = bytearray()
    while n >= 0x80:
        out.append((n & 0x7F) | 0x80)
        n >>= 7
    return bytes(out + bytes([n]))


def s7(s):  # BinaryWriter.Write(string)
    b = s.encode("utf-8")
    return v7(len(b)) + b


def xnb(readers, body, shared=0):
    """XNB container: header, type reader list, shared resource count, body."""
    data = v7(len(readers)) + b"".join(s7(r) + struct.pack("<i", 0) for r in readers) + v7(shared) + body
    return b"XNBd" + bytes([5, 0]) + struct.pack("<I", len(data) + 10) + data


# ---------------------------------------------------------------- textures
def texture(w, h, rgba, style=None, arg=None):
    """A Color texture: flat, or 'frame' (2px border), 'bar' (arg = lit fraction), 'cross'."""
    px = bytes(rgba)
    clear = bytes(4)
    if style == "frame":
        edge, mid = px * w, px * 2 + clear * (w - 4) + px * 2
        rows = [edge] * 2 + [mid] * (h - 4) + [edge] * 2
    elif style == "bar":
        lit = round(w * arg)
        dim = bytes(c // 4 for c in rgba[:3]) + bytes([255])
        rows = [px * lit + dim * (w - lit)] * h
    elif style == "cross":
        a, b = w // 2 - 1, w // 2 + 1
        line, mid = clear * a + px * (b - a) + clear * (w - b), px * w
        rows = [mid if a <= y < b else line for y in range(h)]
    else:
        rows = [px * w] * h
    pixels = b"".join(rows)
    body = v7(1) + struct.pack("<iiiii", 0, w, h, 1, len(pixels)) + pixels
    return xnb(["Microsoft.Xna.Framework.Content.Texture2DReader" + GFX], body)


def textures():
    """Yield (asset name, w, h, rgba[, style, arg]) for every Texture2D the game loads."""
    full, op = (1024, 600), 255
    yield "sprite/FadeMask", *full, (0, 0, 0, op)
    yield "sprite/FadeMask_White", *full, (255, 255, 255, op)
    yield "sprite/MapSelectScreenBG", *full, (20, 30, 70, op)
    yield "sprite/PlayerEntryScreenBG", *full, (20, 60, 35, op)
    maps = ["stg01", "stg02"] + [m + t for t in ("", "_trial")
                                 for m in ("stg03", "stg04", "stg05", "arena01", "arena02", "arena03")]
    for i, m in enumerate(maps):
        yield "sprite/MapPreview_" + m, 128, 128, (40 + 12 * i, 160, 200 - 8 * i, op)
    yield "sprite/title_test", 512, 128, (240, 140, 20, op)
    yield "sprite/Entry", 256, 64, (250, 220, 40, op)
    yield "sprite/LeftArrow", 32, 32, (250, 250, 120, op)
    yield "sprite/RightArrow", 32, 32, (250, 250, 120, op)
    yield "sprite/NoSignal", 512, 300, (80, 80, 80, op)
    yield "sprite/TrialSeel", 128, 128, (220, 30, 30, op)
    yield "sprite/LifeBar", 400, 24, (40, 230, 60, op)
    yield "sprite/LifeBar_Back", 400, 24, (110, 20, 20, op)
    yield "sprite/LifeBar_Frame", 400, 24, (255, 255, 255, op), "frame"
    yield "sprite/cross", 32, 32, (255, 60, 60, op), "cross"
    for n in range(11):
        yield "sprite/HUD_Volume%d" % n, 220, 24, (60, 200, 255, op), "bar", n / 10
    for n in range(1, 5):
        for kind, rgb in (("active", (60, 230, 60)), ("nomal", (170, 170, 170)), ("disconnect", (150, 30, 30))):
            yield "sprite/ControllerIcon/%s_controller%d_48" % (kind, n), 48, 48, (*rgb, op)
    yield "sprite/Manual/LeftArrow", 32, 32, (250, 250, 120, op)
    yield "sprite/Manual/RightArrow", 32, 32, (250, 250, 120, op)
    yield "sprite/Manual/manual_Back", *full, (30, 30, 40, op)
    pages = ["TankControl", "MenuControl", "title", "ingame", "mapselect",
             "playerentry01", "playerentry02", "option", "aboutBGM"]
    for lang in ("Jp", "Eng"):
        for i, p in enumerate(pages):
            yield "sprite/Manual/manual_%s_%s" % (p, lang), *full, (30 + 8 * i, 40, 70 - 4 * i, op)
        yield "sprite/Manual/Press_B_Button_to_Exit_" + lang, 256, 32, (230, 60, 60, op)
        yield "sprite/Manual/Press_Y_Button_to_Index_" + lang, 256, 32, (240, 220, 40, op)
        yield "sprite/Manual/manual_infomation_" + lang, *full, (40, 40, 60, op)
    for i, t in enumerate(("Tank01", "Tank02", "Tank03", "Tank01BL", "Tank04")):
        yield "sprite/TankPerformance/%sPerformance" % t, 256, 128, (120 + 25 * i, 60, 200 - 25 * i, op)
    for n in range(6):
        yield "sprite/HUD_AmmoCounter/HUD_AmmoCounter%d" % n, 128, 32, (255, 120 + 25 * n, 30, op)
    vc = "sprite/HUD_ValcanCounter/HUD_ValcanCounter_"
    yield vc + "Frame", 200, 24, (255, 255, 255, op), "frame"
    yield vc + "Heat", 200, 24, (250, 210, 40, op)
    yield vc + "OverHeat1", 200, 24, (250, 110, 30, op)
    yield vc + "OverHeat2", 200, 24, (240, 30, 30, op)
    for n in range(1, 17):
        g = 250 - 10 * n
        yield "texture/smoke%02d" % n, 64, 64, (g, g - 40 + n * 2, 60 + 8 * n, op)
    yield "texture/smoke", 64, 64, (150, 150, 150, op)
    yield "texture/muzzleflash1", 64, 64, (255, 240, 150, op)


# ------------------------------------------------------------------ models
def quad(corners, normal, verts, idx, uv=((0, 0), (1, 0), (1, 1), (0, 1))):
    """Append a quad, wound clockwise as seen from `normal` (XNA's front face)."""
    base = len(verts)
    for p, t in zip(corners, uv):
        verts.append((*p, *normal, *t))
    e1 = [corners[1][i] - corners[0][i] for i in range(3)]
    e2 = [corners[2][i] - corners[0][i] for i in range(3)]
    cross = (e1[1] * e2[2] - e1[2] * e2[1], e1[2] * e2[0] - e1[0] * e2[2], e1[0] * e2[1] - e1[1] * e2[0])
    order = (0, 1, 2, 0, 2, 3) if sum(c * n for c, n in zip(cross, normal)) < 0 else (0, 2, 1, 0, 3, 2)
    idx.extend(base + i for i in order)


def box(sx, sy, sz):
    """Axis-aligned box centred on the origin in x and z, standing on y = 0."""
    verts, idx = [], []
    h = (sx / 2, sy / 2, sz / 2)
    for axis in range(3):
        for sign in (-1, 1):
            u, v = [a for a in range(3) if a != axis]
            corners = []
            for cu, cv in ((-1, -1), (1, -1), (1, 1), (-1, 1)):
                p = [0.0] * 3
                p[axis], p[u], p[v] = sign * h[axis], cu * h[u], cv * h[v]
                corners.append(p)
            quad(corners, tuple(float(sign) if a == axis else 0.0 for a in range(3)), verts, idx)
    return [(x, y + h[1], *rest) for x, y, *rest in verts], idx


def sheet(corners, normal):
    """Double-sided quad (front and back faces, each with its own normal)."""
    verts, idx = [], []
    quad(corners, normal, verts, idx)
    quad(corners, tuple(-n for n in normal), verts, idx)
    return verts, idx


BILLBOARD = sheet([(-.5, .5, 0), (.5, .5, 0), (.5, -.5, 0), (-.5, -.5, 0)], (0, 0, 1))
FLOOR = sheet([(-1000, 0, -1000), (1000, 0, -1000), (1000, 0, 1000), (-1000, 0, 1000)], (0, 1, 0))
TANK = box(6, 3, 8)      # tanks are drawn at scale 10; collision radius is 4 * scale
PROP = box(4, 4, 4)
SHADOW = sheet([(-4, .1, -5), (4, .1, -5), (4, .1, 5), (-4, .1, 5)], (0, 1, 0))   # flat, under the tank


def model(mesh, rgb):
    verts, idx = mesh
    radius = max(math.sqrt(v[0] ** 2 + v[1] ** 2 + v[2] ** 2) for v in verts)
    readers = ["Microsoft.Xna.Framework.Content.ModelReader" + GFX,
               "Microsoft.Xna.Framework.Content.StringReader, Microsoft.Xna.Framework, Version=4.0.0.0, "
               "Culture=neutral, PublicKeyToken=842cf8be1e50ab8c"] + [
        "Microsoft.Xna.Framework.Content.%sReader" % r + GFX
        for r in ("VertexBuffer", "VertexDeclaration", "IndexBuffer", "BasicEffect")]
    string = lambda s: v7(2) + s7(s)
    ident = struct.pack("<16f", 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1)
    body = (v7(1) + struct.pack("<I", 1) + string("Root") + ident     # 1 bone
            + b"\0" + struct.pack("<I", 0)                            # no parent, no children
            + struct.pack("<I", 1) + string("Mesh") + b"\1"           # 1 mesh on bone 0
            + struct.pack("<4f", 0, 0, 0, radius) + v7(0)             # bounding sphere, tag
            + struct.pack("<I4I", 1, 0, len(verts), 0, len(idx) // 3) + v7(0)   # 1 part
            + v7(1) + v7(2) + v7(3)                                   # shared: VB, IB, effect
            + b"\1" + v7(0))                                          # root bone, model tag
    # VertexDeclaration: Position (Vector3), Normal (Vector3), TextureCoordinate (Vector2)
    decl = struct.pack("<ii12i", 32, 3, 0, 2, 0, 0, 12, 2, 3, 0, 24, 1, 2, 0)
    vb = v7(3) + decl + struct.pack("<I", len(verts)) + b"".join(struct.pack("<8f", *v) for v in verts)
    ib = v7(5) + b"\1" + struct.pack("<i%dH" % len(idx), 2 * len(idx), *idx)
    effect = (v7(6) + s7("") + struct.pack("<3f", *rgb) + struct.pack("<3f", 0, 0, 0)
              + struct.pack("<3f", .2, .2, .2) + struct.pack("<ff", 16, 1) + b"\0")
    return xnb(readers, body + vb + ib + effect, shared=3)


def models():
    """Yield (asset name, mesh, diffuse colour) for every Model the game loads."""
    for s in ("Stage1", "Stage2", "Stage3", "Stage4", "Stage5", "Arena01", "Arena02", "Arena03", "Last_Stage"):
        yield "XNA_TANK_" + s, FLOOR, (.35, .45, .3)
    for s in ("Stage2_wall", "Stage4_wall", "Stage5_Rail", "Stage5_skybox"):
        yield "XNA_TANK_" + s, PROP, (.6, .6, .65)
    for i, t in enumerate(("TANK01", "TANK02", "TANK03", "TANK01BL", "TANK04")):
        yield t, TANK, ((.2, .4, .9), (.9, .3, .2), (.2, .8, .3), (.1, .1, .3), (.9, .8, .2))[i]
        yield t + "_Shadow", SHADOW, (.05, .05, .05)
    yield "LastBoss", TANK, (.6, .1, .6)
    yield "builboard", BILLBOARD, (1, 1, 1)
    for m in ("test_blit1", "beam", "micro_missile", "valcan_blit"):
        yield m, PROP, (1, .9, .3)
    yield "item_ammobox", PROP, (.3, .9, .9)


# ------------------------------------------------------------------- fonts
def build_fonts(out):
    """SpriteFonts via dotnet-mgcb (rasterising needs FreeType; mgcb has it)."""
    def mgcb():
        return subprocess.run(
            ["dotnet", "mgcb", "/quiet", "/incremental", "/platform:DesktopGL",
             "/outputDir:" + os.path.join(out, "Content", "font"),
             "/intermediateDir:" + os.path.join(REPO, "obj", "mgcb"), "/workingDir:" + HERE]
            + ["/build:font_%d.spritefont" % n for n in (12, 14, 24)],
            cwd=REPO, capture_output=True, text=True)
    r = mgcb()
    if r.returncode:  # maybe the local tool is not installed yet: restore it, then try once more
        subprocess.run(["dotnet", "tool", "restore"], cwd=REPO, check=True, stdout=subprocess.DEVNULL)
        r = mgcb()
    if r.returncode:
        sys.stderr.write(r.stdout + r.stderr)
        sys.exit("mgcb failed building fonts (on aarch64: apt-get install libfreetype-dev libfreeimage-dev;"
                 " fonts: fonts-dejavu-core fonts-ipafont-gothic fontconfig)")


def main():
    if len(sys.argv) != 2:
        sys.exit(__doc__)
    out = os.path.abspath(sys.argv[1])
    content = os.path.join(out, "Content")
    for name, w, h, rgba, *style in textures():
        put(os.path.join(content, name + ".xnb"), texture(w, h, rgba, *style))
    for name, mesh, rgb in models():
        put(os.path.join(content, "model", name + ".xnb"), model(mesh, rgb))
    print("build_content: %d textures/models written, %d unchanged" % (written, skipped))
    build_fonts(out)
    sys.path.insert(0, HERE)
    import xact
    xact.write_xact(os.path.join(content, "sound", "XNA_TANK"))


if __name__ == "__main__":
    main()
