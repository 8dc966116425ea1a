#!/usr/bin/env python3
"""Blank placeholder content for Belsatia.

The game's art, models, fonts and sound are not in the repository.  This
script writes a stand-in for every asset the code loads, in the formats
MonoGame reads:

    python3 content/make_content.py OUTDIR

writes OUTDIR/<asset>.xnb (flat-colour textures, box models, skinned box
models with named animation clips, fonts with block glyphs) and
OUTDIR/sound/{sound.xgs, bgm.xwb, bgm.xsb, se.xwb, se.xsb} (XACT files whose
cues all play a short silent wave).  Standard library only.  The build runs
it through content/Content.targets.

To add an asset, add a line to the tables below.
"""
import os
import re
import struct
import sys

# --- colours (R, G, B, A) by category, so placeholders are told apart on screen
BG = (70, 100, 150, 255)        # full-screen backgrounds
STR = (240, 220, 120, 255)      # title / message strings
MENU = (120, 140, 190, 255)     # menu entries, normal (_1)
MENU_SEL = (250, 170, 60, 255)  # menu entries, selected (_2)
UI = (80, 180, 170, 255)        # system parts: bars, icons, stage info
WIN = (225, 215, 185, 255)      # dialog windows
STAGE = (150, 110, 190, 255)    # stage pictures and names
BLACK = (0, 0, 0, 255)
WHITE = (255, 255, 255, 255)

# --- textures: name -> (width, height, colour, border)
# border 0 = solid; border n = an n-pixel frame with a transparent inside
# (for frames drawn in front of what they surround).
TEXTURES = {
    # backgrounds
    "img/bg/logo": (640, 360, BG, 0),
    "img/bg/title_bg_1": (1280, 720, BG, 0),
    "img/bg/sky_bg_1": (1280, 720, BG, 0),
    "img/bg/select_bg_1": (1280, 720, BG, 0),
    "img/bg/result_bg_1": (1280, 720, BG, 0),
    **{f"img/bg/credit_bg_{i}": (1280, 720, BG, 0) for i in range(1, 4)},
    "img/game/game_frame": (1280, 720, UI, 16),
    # fades (drawn scaled 5 x 6 to cover the screen)
    "img/system/fade_black": (256, 128, BLACK, 0),
    "img/system/fade_white": (256, 128, WHITE, 0),
    # title, boot, loading
    "img/system/title_logo": (800, 200, STR, 0),
    "img/str/str_press_start": (400, 64, STR, 0),
    "img/game/game_mark": (96, 96, UI, 0),
    "img/system/loading_frame": (128, 128, UI, 6),
    "img/titleBar/title_bar_default": (1280, 72, UI, 0),
    # scene titles
    "img/str/str_menu_topMenu": (400, 64, STR, 0),
    "img/str/str_menu_stageSelect": (400, 64, STR, 0),
    "img/str/str_menu_option": (400, 64, STR, 0),
    "img/str/str_menu_result": (400, 64, STR, 0),
    "img/str/str_menu_tutorial": (400, 64, STR, 0),
    # menu entries: _1 normal, _2 selected
    **{f"img/menu/{m}_{n}": (400, 72, MENU if n == 1 else MENU_SEL, 0)
       for m in ("title_how_to", "title_game", "title_option", "title_end",
                 "how_to_fati", "how_to_direct", "how_to_light",
                 "how_to_gold", "how_to_enemy",
                 "option_bgm", "option_se", "option_top")
       for n in (1, 2)},
    # dialogs
    "img/windows/pop_none": (640, 400, WIN, 0),
    "img/windows/pop_select_bar": (320, 56, MENU_SEL, 0),
    "img/str/str_yes": (160, 48, STR, 0),
    "img/str/str_no": (160, 48, STR, 0),
    "img/str/str_game_over": (400, 64, STR, 0),
    "img/str/str_game_pause": (400, 64, STR, 0),
    "img/str/str_option": (400, 64, STR, 0),
    **{f"img/windows/tutorial_{t}": (1000, 560, WIN, 0)
       for t in ("fati", "arrow", "light", "gold_leaf", "enemy")},
    # options: the value bar is cut 42 + volume(0..10) * 48 wide
    "img/system/option_volume_value": (522, 32, MENU_SEL, 0),
    "img/system/option_volume_frame": (560, 48, UI, 4),
    "img/system/option_volume_min": (64, 64, UI, 0),
    "img/system/option_volume_max": (64, 64, UI, 0),
    # stage select
    "img/system/select_stage_frame": (1280, 225, UI, 0),
    "img/system/select_image_dummy": (480, 360, UI, 0),
    "img/system/select_image_frame": (500, 380, UI, 10),
    "img/system/select_image_cursol": (520, 400, MENU_SEL, 16),
    "img/system/select_name_dummy": (400, 64, UI, 0),
    "img/system/select_infomation": (400, 200, UI, 0),
    "img/system/select_diff_star": (60, 30, STR, 0),    # two 30-wide cells
    **{f"img/system/select_image_{i}": (480, 360, STAGE, 0) for i in range(1, 10)},
    **{f"img/system/select_name_{i}": (400, 64, STAGE, 0) for i in range(1, 10)},
    # digit strips, ten cells: 0..9
    "img/str/str_num_score": (370, 48, STR, 0),         # 37 per digit
    "img/str/str_num_time": (250, 40, STR, 0),          # 25 per digit
    # play
    **{f"img/game/game_sun_{d}": (96, 96, STR, 0)
       for d in ("north", "south", "west", "east")},
    "img/str/str_start": (400, 96, STR, 0),
    "img/str/str_goal": (400, 96, STR, 0),
    "img/str/str_miss": (400, 96, STR, 0),
    "img/str/str_timeUp": (400, 96, STR, 0),
    # result: rank sheet is 2 x 2 cells of 292 x 294
    "img/system/result_rank": (584, 588, STR, 0),
    **{f"img/system/result_item_{r}": (300, 64, UI, 0)
       for r in ("time", "gold_leaf", "use_direct", "move_light", "total_point")},
    # end
    "img/str/str_end_thank_you": (600, 80, STR, 0),
    "img/str/str_end_replay": (600, 64, STR, 0),
    # button help: a bar tiled 5 times across the screen, nine button icons
    "img/buttonHelp/buttonHelpBar": (256, 64, (40, 40, 40, 255), 0),
    **{f"img/buttonHelp/button_{i}": (40, 40, (210, 210, 210, 255), 0) for i in range(1, 10)},
}

# --- models: name -> (size x, y, z in model units, colour).  Boxes centred on
# the origin.  Each size is about 5 world units (a map cell is 8) divided by
# the scale the game draws that model with.
TREE, ROCK, SHADOW = (60, 150, 60), (140, 140, 130), (30, 30, 40)
MODELS = {
    "model/object/ki01": (5, 7, 5, TREE),                 # scale 1
    "model/object/ki03": (5, 7, 5, TREE),
    "model/object/ki04": (5, 7, 5, TREE),
    "model/object/ki_out_line": (6, 6, 6, TREE),
    "model/object/iwa00": (5, 4, 5, ROCK),                # scale 1
    "model/object/iwa01": (1.6, 1.4, 1.6, ROCK),          # scale 3
    "model/object/iwa02": (1.6, 1.4, 1.6, ROCK),          # scale 3
    "model/object/iwa03": (2, 1.6, 2, ROCK),              # scale 2.5
    "model/object/kinoko01": (4, 4, 4, (200, 80, 70)),    # mushroom, scale 1
    "model/object/maruta_01": (4, 4, 4, (220, 200, 120)), # turnip, scale 1
    "model/object/cristal": (1.4, 2.2, 1.4, (120, 220, 250)),  # scale 3
    "model/item/gold_01": (0.4, 0.4, 0.4, (250, 200, 40)),     # scale 8
    "model/object/hari_01": (0.2, 0.2, 0.2, (170, 60, 160)),   # thorn, scale 25
    "model/effect/hosi_01": (0.7, 0.7, 0.7, (255, 250, 150)),  # star, scale 3
    "model/object/ki_kage": (7, 0.2, 7, SHADOW),          # shadows: flat
    "model/object/iwa01_kage": (7, 0.2, 7, SHADOW),
    "model/object/iwa02_kage": (7, 0.2, 7, SHADOW),
    "model/object/iwa03_kage": (7, 0.2, 7, SHADOW),
    "model/object/kinoko01_kage": (7, 0.2, 7, SHADOW),
    "model/object/maruta_01_kage": (7, 0.2, 7, SHADOW),
    "model/object/start": (200, 20, 200, (80, 120, 230)),  # scale 0.03
    "model/object/goal": (200, 20, 200, (230, 80, 80)),    # scale 0.03
    "model/system/cursol/ka-soru": (0.85, 0.05, 0.85, (255, 255, 255)),  # scale 9.5
    "model/system/direct/yazirusi_01": (0.3, 0.1, 0.6, (250, 140, 30)),  # scale 10
    # ground, scale 2.5, pitched -90 degrees: model z becomes world y
    **{f"model/bg/haikei0{i}": (180, 120, 0.4, (90, 130, 70)) for i in range(1, 5)},
}

# --- skinned models (XNAnimation): name -> (size, colour, {clip: seconds}).
# Drawn at scale 0.0175, so about 300 model units make a 5-unit actor.
SKINNED = {
    "model/actor/fati/fati": ((240, 300, 240), (250, 230, 200),
                              {"walk": 1.0, "joy": 2.0, "sad": 2.0, "Take 001": 1.5}),
    "model/enemy/bee/teki01_01": ((240, 240, 240), (240, 200, 40), {"Take 001": 1.0}),
    "model/enemy/kangaroo/teki02_01": ((260, 300, 260), (170, 110, 60), {"Take 001": 1.5}),
    "model/enemy/plaria/teki03_01": ((260, 260, 260), (90, 170, 60), {"Take 001": 1.5}),
}

# --- fonts: name -> (line spacing, glyph cell width, glyph block width, height)
FONTS = {
    "font/systemFont_Small": (24, 12, 10, 16),
    "font/systemFont_Large": (40, 20, 17, 28),
}

# --- XACT cues (Common.cs BGM_* and SE_*)
BGM_CUES = ["title", "result", "stage_01", "stage_02", "stage_03", "gameover"]
SE_CUES = ["decide", "cancel", "cursol", "start", "goal", "result_score",
           "result_rank", "put_direct", "move_light", "game_cursol",
           "fati_walk", "enemy_attack", "enemy_hit", "get_gold_leaf"]
SILENCE_RATE, SILENCE_SAMPLES = 22050, 2205   # 0.1 s, mono, 16-bit


# ---------------------------------------------------------------- XNB basics
def i32(*v): return struct.pack(f"<{len(v)}i", *v)
def u32(*v): return struct.pack(f"<{len(v)}I", *v)
def u16(*v): return struct.pack(f"<{len(v)}H", *v)
def f32(*v): return struct.pack(f"<{len(v)}f", *v)


def varint(n):
    """7-bit encoded int, as BinaryWriter.Write7BitEncodedInt."""
    out = bytearray()
    while n >= 0x80:
        out.append(n & 0x7F | 0x80)
        n >>= 7
    return bytes(out + bytes([n]))


def bstr(s):
    """A string as BinaryWriter.Write(string) writes it."""
    b = s.encode("utf-8")
    return varint(len(b)) + b


def lz4_block(data):
    """Compress `data` as one LZ4 block (XNB flag 0x40). Only matches at
    offset 4 are used, i.e. runs of one repeated pixel: enough for flat colours."""
    def extra(n):   # length bytes that follow a token nibble of 15
        return b"\xff" * ((n - 15) // 255) + bytes([(n - 15) % 255]) if n >= 15 else b""

    def sequence(literals, match=0):   # match: bytes copied from 4 back; 0 = none
        m = max(match - 4, 0)
        token = bytes([min(len(literals), 15) << 4 | min(m, 15)])
        return token + extra(len(literals)) + literals + (u16(4) + extra(m) if match else b"")

    out, done = bytearray(), 0
    last = len(data) - 12   # LZ4 leaves the last 12 bytes out of any match
    for run in re.finditer(rb"(.{4})\1{7,}", data, re.S):
        start, end = run.start() + 4, min(run.end(), last)
        if end - start >= 16:
            out += sequence(data[done:start], end - start)
            done = end
    return bytes(out + sequence(data[done:]))


def xnb(readers, root, shared=()):
    """An LZ4-compressed DesktopGL XNB: reader list, root object, shared resources."""
    body = varint(len(readers)) + b"".join(bstr(r) + i32(0) for r in readers)
    body += varint(len(shared)) + root + b"".join(shared)
    packed = lz4_block(body)
    return b"XNBd" + bytes([5, 0x40]) + u32(14 + len(packed), len(body)) + packed


R = "Microsoft.Xna.Framework.Content."


# ---------------------------------------------------------------- textures
def texture_payload(w, h, colour, border=0):
    px = bytes(colour)
    if border:
        edge = px * w
        middle = px * border + b"\0\0\0\0" * (w - 2 * border) + px * border
        pixels = edge * border + middle * (h - 2 * border) + edge * border
    else:
        pixels = px * (w * h)
    return i32(0, w, h, 1, len(pixels)) + pixels   # SurfaceFormat.Color, 1 level


def texture_xnb(w, h, colour, border=0):
    return xnb([R + "Texture2DReader"], varint(1) + texture_payload(w, h, colour, border))


# ---------------------------------------------------------------- models
def box(sx, sy, sz, skinned=False):
    """Vertices and 16-bit indices of a box; clockwise faces point outwards."""
    half = (sx / 2, sy / 2, sz / 2)
    verts, idx = bytearray(), bytearray()
    for axis in range(3):
        for sign in (1, -1):
            n = [0.0] * 3
            n[axis] = sign
            u, v = (axis + 1) % 3, (axis + 2) % 3
            if sign < 0:
                u, v = v, u
            base = len(verts) // (44 if skinned else 24)
            for cu, cv in ((-1, -1), (-1, 1), (1, 1), (1, -1)):   # clockwise
                p = [0.0] * 3
                p[axis], p[u], p[v] = sign * half[axis], cu * half[u], cv * half[v]
                verts += f32(*p, *n)
                if skinned:
                    verts += bytes(4) + f32(1, 0, 0, 0)   # bone 0, weight 1
            idx += u16(base, base + 1, base + 2, base, base + 2, base + 3)
    return bytes(verts), bytes(idx)


MODEL_READERS = [R + "ModelReader", R + "StringReader", R + "VertexBufferReader",
                 R + "VertexDeclarationReader", R + "IndexBufferReader",
                 R + "BasicEffectReader"]


def model_parts(size, colour, skinned=False, first=1):
    """A box Model's payload and its three shared resources (vertex buffer,
    index buffer, BasicEffect).  `first` is the (1-based) index of ModelReader
    in the file's reader list, the other MODEL_READERS following it."""
    s_str, s_vb, s_ib, s_fx = (varint(first + i) for i in (1, 2, 4, 5))
    identity = f32(1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1)
    radius = (size[0] ** 2 + size[1] ** 2 + size[2] ** 2) ** 0.5 / 2
    body = (u32(1) + s_str + bstr("root") + identity   # one bone
            + b"\0" + u32(0)                            # no parent, no children
            + i32(1) + s_str + bstr("box") + b"\1"      # one mesh on bone 0
            + f32(0, 0, 0, radius) + b"\0"              # bounding sphere, no tag
            + i32(1) + i32(0, 24, 0, 12) + b"\0"        # one part: 24 verts, 12 tris
            + varint(1) + varint(2) + varint(3)         # shared vb, ib, effect
            + b"\1" + b"\0")                            # root bone, no tag
    verts, idx = box(*size, skinned)
    # vertex declaration: stride, element count, then per element offset,
    # VertexElementFormat (Vector3 2, Vector4 3, Byte4 5), VertexElementUsage
    # (Position 0, Normal 3, BlendIndices 6, BlendWeight 7), usage index
    if skinned:
        decl = i32(44, 4, 0, 2, 0, 0, 12, 2, 3, 0, 24, 5, 6, 0, 28, 3, 7, 0)
    else:
        decl = i32(24, 2, 0, 2, 0, 0, 12, 2, 3, 0)
    count = len(verts) // (44 if skinned else 24)
    rgb = [c / 255 for c in colour[:3]]
    # The game sets a skinned model's diffuse colour itself (and XnaStubs keeps
    # only the emissive colour and alpha), so the colour goes in emissive too.
    glow = [c * 0.3 for c in rgb] if skinned else [0, 0, 0]
    shared = [s_vb + decl + u32(count) + verts,
              s_ib + b"\1" + i32(len(idx)) + idx,
              s_fx + bstr("") + f32(*rgb, *glow, 0.1, 0.1, 0.1, 16, 1) + b"\0"]
    return body, shared


def model_xnb(sx, sy, sz, colour):
    body, shared = model_parts((sx, sy, sz), colour)
    return xnb(MODEL_READERS, varint(1) + body, shared)


# The reader in stubs/ (assembly XnaStubs), named by simple assembly name.
SKINNED_MODEL_READER = "XNAnimation.Pipeline.SkinnedModelReader, XnaStubs"


def skinned_xnb(size, colour, clips):
    """XNAnimation SkinnedModel: embedded Model, skeleton, animation clips."""
    body, shared = model_parts(size, colour, skinned=True, first=2)
    root = (varint(1) + varint(2) + body                 # SkinnedModel, Model
            + i32(1) + bstr("root") + i32(-1)            # skeleton: one bone
            + i32(len(clips))
            + b"".join(bstr(n) + f32(t) for n, t in clips.items()))
    readers = [SKINNED_MODEL_READER] + MODEL_READERS
    return xnb(readers, root, shared)


# ---------------------------------------------------------------- fonts
DEFAULT_CHAR = "\u25a0"   # '■', for any character the font lacks (e.g. Japanese)


def font_xnb(line_spacing, advance, block_w, block_h):
    """SpriteFont: printable ASCII drawn as solid blocks (space blank), and a
    default character twice as wide, so text in any script measures and shows."""
    chars = [chr(c) for c in range(32, 127)] + [DEFAULT_CHAR]
    bearing = (advance - block_w) / 2      # each side of a block
    wide_w = 2 * advance - (advance - block_w)
    # texture: [block] 2 px gap [wide block] 2 px gap (transparent)
    tex_w = block_w + 2 + wide_w + 2
    row = bytes(WHITE) * block_w + bytes(8) + bytes(WHITE) * wide_w + bytes(8)
    pixels = row * block_h
    top = (line_spacing - block_h) // 2    # block's offset below the line top
    glyphs = crops = kerning = b""
    for ch in chars:
        if ch == " ":
            rect, width = (tex_w - 1, 0, 1, block_h), block_w     # a transparent column
        elif ch == DEFAULT_CHAR:
            rect, width = (block_w + 2, 0, wide_w, block_h), wide_w
        else:
            rect, width = (0, 0, block_w, block_h), block_w
        glyphs += i32(*rect)
        crops += i32(0, top, rect[2], block_h)
        kerning += f32(bearing, width, bearing)
    n = len(chars)
    root = (varint(1)                                                  # SpriteFont
            + varint(2) + i32(0, tex_w, block_h, 1, len(pixels)) + pixels   # texture
            + varint(3) + i32(n) + glyphs                              # glyph rectangles
            + varint(3) + i32(n) + crops                               # cropping
            + varint(5) + i32(n) + "".join(chars).encode("utf-8")      # characters
            + i32(line_spacing) + f32(0)                               # spacing
            + varint(7) + i32(n) + kerning                             # bearings, width
            + b"\1" + DEFAULT_CHAR.encode("utf-8"))                    # default character
    readers = [R + "SpriteFontReader", R + "Texture2DReader",
               R + "ListReader`1[[Microsoft.Xna.Framework.Rectangle]]", R + "RectangleReader",
               R + "ListReader`1[[System.Char]]", R + "CharReader",
               R + "ListReader`1[[Microsoft.Xna.Framework.Vector3]]", R + "Vector3Reader"]
    return xnb(readers, root)


# ---------------------------------------------------------------- XACT
# Layouts as MonoGame's Audio/Xact readers read them (XACT tool version 46).
VOLUME_0DB = 180
CATEGORIES = ["Global", "Default", "Music", "Se"]
# Category instance limits: (max instances, behaviour 2 = replace oldest).
# SoundManager.PlayBGM never stops the previous cue, so, as in the game's own
# XACT project, a new Music cue replaces the one playing.
CATEGORY_LIMITS = {"Music": (1, 2)}


def xgs():
    """Global settings: the categories; no variables, RPC curves or DSP presets."""
    names = b"".join(c.encode() + b"\0" for c in CATEGORIES)
    cats_at = 77                                   # right after this header
    names_at = cats_at + 10 * len(CATEGORIES)
    end = names_at + len(names)
    head = (b"XGSF" + u16(46, 42, 0) + u32(0, 0) + b"\1"   # versions, crc, time, platform
            + u16(len(CATEGORIES), 0, 0x16, 0x16, 0, 0, 0)  # categories, variables, ..., RPCs, DSP
            + u32(cats_at, end, 0, 0, 0, 0, names_at, end, 0, 0, 0))
    cats = b""
    for i, c in enumerate(CATEGORIES):
        limit, behaviour = CATEGORY_LIMITS.get(c, (0xFF, 0))     # 0xFF: no limit
        cats += (bytes([limit]) + u16(0, 0)                      # fade in, fade out (ms)
                 + bytes([behaviour << 3])
                 + u16(0xFFFF if i == 0 else 0)                  # parent: Global
                 + bytes([VOLUME_0DB])
                 + bytes([0x3 if c == "Music" else 0x2]))        # background music, public
    return head + cats + names


def xwb(name, streaming, waves):
    """Wave bank named `name` holding 16-bit mono PCM waves (bytes each)."""
    fmt = 1 << 2 | SILENCE_RATE << 5 | 2 << 23 | 1 << 31   # PCM, 1 channel, rate, align 2, 16-bit
    meta, data = b"", b""
    for w in waves:   # duration (samples) << 4, format, offset, length, loop start, loop length
        meta += u32((len(w) // 2) << 4, fmt, len(data), len(w), 0, 0)
        data += w
    bank_at, bank_len = 52, 96
    meta_at = bank_at + bank_len
    data_at = meta_at + len(meta)
    bank = (i32(1 if streaming else 0, len(waves)) + name.encode().ljust(64, b"\0")
            + i32(24, 64, 4, 0) + bytes(8))   # entry size, name size, alignment, compact, time
    segments = i32(bank_at, bank_len, meta_at, len(meta),
                   data_at, 0, 0, 0,          # seek tables, entry names: none
                   data_at, len(data))        # wave data
    return b"WBND" + i32(46, 44) + segments + bank + meta + data


def xsb(name, bank, cues, category, looping):
    """Sound bank: one sound per cue, each playing wave 0 of the wave bank
    named `bank`.  Looping banks hold complex cues whose play-wave event
    loops forever; the others hold simple cues that play the wave once."""
    names = b"".join(c.encode() + b"\0" for c in cues)
    names_at = 74 + 64 + 64                   # header, bank name, one wave bank name
    cues_at = names_at + len(names)
    sounds_at = cues_at + (15 if looping else 5) * len(cues)
    # sound header: category, volume, pitch, priority, filter
    sound_head = u16(CATEGORIES.index(category)) + bytes([VOLUME_0DB]) + u16(0) + b"\0" + u16(0)
    table, sounds = b"", b""
    for _ in cues:
        at = sounds_at + len(sounds)
        if looping:
            # complex cue: flags (single sound), sound offset, ?, instance limit, fades, flags
            table += b"\x04" + u32(at, 0) + b"\xff" + u16(0, 0) + b"\0"
            sounds += (b"\1" + sound_head + b"\1"                      # complex, one clip
                       + bytes([VOLUME_0DB]) + u32(at + 19) + u16(0, 0)  # clip: events at +19
                       + b"\1" + u32(1) + u16(0)                        # one event: play wave, 0 s
                       + b"\0\0" + u16(0) + b"\0"                       # flags, track 0, bank 0
                       + b"\xff" + u16(0, 0))                           # loop forever, pan
        else:
            table += b"\0" + u32(at)                                    # simple cue
            sounds += b"\0" + sound_head + u16(0) + b"\0"               # track 0, bank 0
    n = len(cues)
    head = (b"SDBK" + u16(46, 43, 0) + u32(0, 0) + b"\1"     # versions, crc, time, platform
            + u16(0 if looping else n, n if looping else 0, 0, n)   # simple, complex, ?, total
            + b"\1" + u16(n, len(names), 0)                  # wave banks, sounds, names length
            + u32(0 if looping else cues_at, cues_at if looping else 0, names_at,
                  0, 0, 0, 74 + 64, 0, 0, sounds_at))         # ..., wave bank names, ..., sounds
    return (head + name.encode().ljust(64, b"\0") + bank.encode().ljust(64, b"\0")
            + names + table + sounds)


# ---------------------------------------------------------------- main
def write(out_dir, name, data):
    path = os.path.join(out_dir, name)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(data)


def main(out_dir):
    for name, (w, h, colour, border) in TEXTURES.items():
        write(out_dir, name + ".xnb", texture_xnb(w, h, colour, border))
    for name, (sx, sy, sz, colour) in MODELS.items():
        write(out_dir, name + ".xnb", model_xnb(sx, sy, sz, colour))
    for name, (size, colour, clips) in SKINNED.items():
        write(out_dir, name + ".xnb", skinned_xnb(size, colour, clips))
    for name, spec in FONTS.items():
        write(out_dir, name + ".xnb", font_xnb(*spec))
    # DesktopGL cannot play from the streaming bank bgm.xwb: it stays empty,
    # and bgm.xsb plays from the in-memory bank "se" like se.xsb does.
    silence = bytes(2 * SILENCE_SAMPLES)
    write(out_dir, "sound/sound.xgs", xgs())
    write(out_dir, "sound/bgm.xwb", xwb("bgm", True, []))
    write(out_dir, "sound/se.xwb", xwb("se", False, [silence]))
    write(out_dir, "sound/bgm.xsb", xsb("bgm", "se", BGM_CUES, "Music", looping=True))
    write(out_dir, "sound/se.xsb", xsb("se", "se", SE_CUES, "Se", looping=False))
    count = len(TEXTURES) + len(MODELS) + len(SKINNED) + len(FONTS)
    print(f"make_content: {count} placeholder assets and 5 XACT files in {out_dir}")


if __name__ == "__main__":
    if len(sys.argv) != 2:
        sys.exit("usage: make_content.py OUTDIR")
    main(sys.argv[1])
