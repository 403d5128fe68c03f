#!/usr/bin/env python3
"""Writes Corsair's placeholder content into src/Content: a blank texture for every asset the
game loads (one flat colour each, LZ4-compressed XNB as MonoGame's ContentManager reads it), the
CloudsEffect (an MGFX OpenGL effect inside an XNB) and the XACT sound files (settings, wave banks
and sound bank as MonoGame's AudioEngine, WaveBank and SoundBank read them, every wave silent).
The fonts are built separately with dotnet-mgcb (see README.md). Run from the project root:
    python3 tools/make_content.py"""
import hashlib, os, struct

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src', 'Content')

FULL = (1280, 720)
TEXTURES = {
    # menus and full-screen images
    'MenuTextures/title copy': FULL, 'MenuTextures/highscore': FULL, 'MenuTextures/buyloading': FULL,
    'MenuTextures/buy': FULL, 'MenuTextures/credits': FULL, 'MenuTextures/corsairControl': FULL,
    'MenuTextures/decimatorControl': FULL, 'MenuTextures/clouds': FULL,
    'MenuTextures/splash': (400, 300), 'MenuTextures/gear2': (128, 128),
    'MenuTextures/select': (300, 50), 'MenuTextures/multiselect': (300, 200),
    'MenuTextures/xboxControllerButtonA': (64, 64), 'MenuTextures/xboxControllerButtonB': (64, 64),
    'MenuTextures/fighterselectred': (300, 200), 'MenuTextures/fighterselectgreen': (300, 200),
    'MenuTextures/fighterselectblue': (300, 200), 'MenuTextures/fighterselectviolet': (300, 200),
    'MenuTextures/decimatorselectp1a': (300, 200), 'MenuTextures/decimatorselectp2': (300, 200),
    'MenuTextures/WinScreens/CorsairLevelWin': FULL, 'MenuTextures/WinScreens/losecorsair': FULL,
    'MenuTextures/WinScreens/losedecimator': FULL, 'MenuTextures/WinScreens/wincorsair': FULL,
    'MenuTextures/WinScreens/windecimator': FULL, 'MenuTextures/WinScreens/vsCorsairWin': FULL,
    'MenuTextures/WinScreens/vsDecimatorWin': FULL, 'MenuTextures/WinScreens/topgunWin': FULL,
    'MenuTextures/WinScreens/Planets/dotted': (64, 64),
    # tutorial help, drawn centred at (640, 600)
    'MenuTextures/Directions/back': (600, 100),
    'MenuTextures/Directions/Corsair/move': (600, 100), 'MenuTextures/Directions/Corsair/thrust': (600, 100),
    'MenuTextures/Directions/Corsair/fire': (600, 100), 'MenuTextures/Directions/Corsair/brake': (600, 100),
    'MenuTextures/Directions/Corsair/strafe': (600, 100),
    'MenuTextures/Directions/Decimator/firedec': (600, 100), 'MenuTextures/Directions/Decimator/movedec': (600, 100),
    'MenuTextures/Directions/Decimator/rotate': (600, 100), 'MenuTextures/Directions/Decimator/turrentselect': (600, 100),
    # ships: the capital ship's spheres, turrets and shields are placed for a 132 x 245 hull
    'Textures/gui': FULL, 'Textures/Capital': (132, 245), 'Textures/turrent': (24, 24),
    'Textures/fighter5': (64, 64), 'Textures/fighter6': (64, 64), 'Textures/fighter7': (64, 64),
    'Textures/fighter8': (64, 64),
    'Textures/shieldport': (38, 240), 'Textures/shieldstarboard': (38, 240),
    'Textures/shieldaft': (142, 25), 'Textures/shieldbow': (142, 25),
    'Textures/standardshot': (12, 4), 'Textures/standardshot2': (12, 4),
    'Textures/singleshotleft': (12, 4), 'Textures/singleshotright': (12, 4),
    # trails and particles
    'Textures/fire': (32, 32), 'Textures/energyexplode': (32, 32), 'Textures/energyexplodered': (32, 32),
    'Textures/energyexplodeyellow': (32, 32), 'Textures/explosion': (64, 64), 'Textures/smallexplosion2': (32, 32),
}
# the planets that Corsair.xml and Decimator.xml name, and the level video's 18 frames
for planet in ('AltairIII', 'S18', 'VegaPrime'):
    TEXTURES['Levels/' + planet] = FULL
    TEXTURES['Levels/' + planet + 'Win'] = (1014, 574)
for frame in range(1, 19):
    TEXTURES['Levels/Video/frame%02d' % frame] = (320, 180)

CUES = ('AS50P AS70P ASNoOneLeft ASObliterated BS50P BS70P BSNoOneLeft BSObliterated DeathToAlvara '
        'DeathToConsorteum ForTheeEmpire HullBuckling HyperSpace MenuMove MenuSelect MenuWrong OS50P '
        'OS70P OSNoOneLeft OSObliterated Port Starboard TeleType ZS50P ZS70P ZSNoOneLeft ZSObliterated '
        'battle003 hit1 laser MainCannonFire maingun bomb-02').split()
MUSIC_CUES = ('MenuMusic', 'Milan Cizek Meteor')


def write(path, data):
    path = os.path.join(ROOT, path)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)


def varint(n):
    out = bytearray()
    while True:
        b = n & 0x7F
        n >>= 7
        out.append(b | (0x80 if n else 0))
        if not n:
            return bytes(out)


def netstring(s):
    b = s.encode('utf-8')
    return varint(len(b)) + b


def lz4_length(n):
    out = bytearray()
    while n >= 255:
        out.append(255)
        n -= 255
    out.append(n)
    return bytes(out)


def lz4_block(data):
    """LZ4 block format. Only repeats of the previous four bytes are matched, which is all a flat
    colour image needs."""
    out, n, i, start = bytearray(), len(data), 4, 0
    view = memoryview(data)

    def sequence(literals, match):
        lit = len(literals)
        token = (min(lit, 15) << 4) | (min(match - 4, 15) if match else 0)
        out.append(token)
        if lit >= 15:
            out.extend(lz4_length(lit - 15))
        out.extend(literals)
        if match:
            out.extend(struct.pack('<H', 4))
            if match - 4 >= 15:
                out.extend(lz4_length(match - 4 - 15))

    limit = n - 12  # the last match must start 12 bytes before the end and leave 5 literals
    while i < limit:
        if view[i:i + 4] == view[i - 4:i]:
            j, step = i + 4, 1 << 16
            while step:
                while j + step <= n - 5 and view[j:j + step] == view[j - 4:j - 4 + step]:
                    j += step
                step >>= 1
            sequence(data[start:i], j - i)
            i = start = j
        else:
            i += 1
    sequence(data[start:], 0)
    return bytes(out)


def xnb(reader, body, compress=False):
    content = varint(1) + netstring(reader) + struct.pack('<i', 0) + varint(0) + varint(1) + body
    if compress:
        packed = lz4_block(content)
        return b'XNBd' + bytes([5, 0x40]) + struct.pack('<ii', 14 + len(packed), len(content)) + packed
    return b'XNBd' + bytes([5, 0]) + struct.pack('<i', 10 + len(content)) + content


def colour(name):
    if name in ('safe720', 'Textures/gui'):
        return bytes(4)  # overlays drawn over every screen and over the game: fully transparent
    h = hashlib.md5(name.encode()).digest()
    rgb = [40 + h[0] % 200, 40 + h[1] % 200, 40 + h[2] % 200]
    if name in ('MenuTextures/select', 'MenuTextures/multiselect', 'MenuTextures/clouds'):
        return bytes([c * 96 // 255 for c in rgb] + [96])  # drawn over text or stars: translucent, premultiplied
    return bytes(rgb + [255])


def texture(name, size):
    w, h = size
    pixels = colour(name) * (w * h)
    body = struct.pack('<iiiii', 0, w, h, 1, len(pixels)) + pixels  # SurfaceFormat.Color, one level
    reader = 'Microsoft.Xna.Framework.Content.Texture2DReader, Microsoft.Xna.Framework.Graphics, Version=4.0.0.0, Culture=neutral, PublicKeyToken=842cf8be1de50553'
    write(name + '.xnb', xnb(reader, body, compress=True))


PIXEL_SHADER = b'''#ifdef GL_ES
precision mediump float;
precision mediump int;
#endif

uniform sampler2D ps_s0;
varying vec4 vFrontColor;
varying vec4 vTexCoord0;

void main()
{
	gl_FragColor = texture2D(ps_s0, vTexCoord0.xy) * vFrontColor;
}
'''


def clouds_effect():
    """One technique, one pass, a pixel shader that draws the sprite's texture (SpriteBatch keeps
    its own vertex shader), and the float2 parameter Position."""
    i32 = lambda v: struct.pack('<i', v)
    mgfx = bytearray(b'MGFX' + bytes([10, 0]) + i32(0x436c6f75))  # version 10, OpenGL profile, key
    mgfx += i32(0)  # constant buffers
    mgfx += i32(1)  # shaders
    mgfx += b'\x00' + i32(len(PIXEL_SHADER)) + PIXEL_SHADER + b'\x00\x00\x00'  # pixel; no samplers, cbuffers, attributes
    mgfx += i32(1)  # parameters
    mgfx += bytes([1, 3]) + netstring('Position') + netstring('') + i32(0) + bytes([1, 2]) + i32(0) + i32(0)
    mgfx += struct.pack('<ff', 0, 0)
    mgfx += i32(1) + netstring('Clouds') + i32(0)  # technique
    mgfx += i32(1) + netstring('Pass1') + i32(0) + i32(-1) + i32(0) + b'\x00\x00\x00'  # pass: no vertex shader, no states
    mgfx += b'MGFX'
    reader = 'Microsoft.Xna.Framework.Content.EffectReader, MonoGame.Framework'
    write('CloudsEffect.xnb', xnb(reader, i32(len(mgfx)) + bytes(mgfx)))


CATEGORIES = ('Global', 'Default', 'Music')
ZERO_DB = 180  # XACT's volume byte for 0 dB


def xgs():
    names = b''.join(c.encode() + b'\0' for c in CATEGORIES)
    header_size = 77
    cats_offset = header_size
    names_offset = cats_offset + 10 * len(CATEGORIES)
    head = b'XGSF' + struct.pack('<HHHIIB', 46, 42, 0, 0, 0, 1)
    head += struct.pack('<HHHHHHH', len(CATEGORIES), 0, 0, 0, 0, 0, 0)
    head += struct.pack('<11I', cats_offset, names_offset, 0, 0, 0, 0, names_offset, names_offset, 0, 0, 0)
    cats = b''
    for i, c in enumerate(CATEGORIES):
        parent = 0xFFFF if i == 0 else 0
        flags = 1 if c == 'Music' else 0  # background music
        cats += struct.pack('<BHHBHBB', 255, 0, 0, 0, parent, ZERO_DB, flags | 2)
    write('Audio/Corsair.xgs', head + cats + names)


RATE = 22050


def xwb(bank_name, seconds):
    """An in-memory wave bank: 16-bit mono PCM, silent."""
    waves = [bytes(int(RATE * s) * 2) for s in seconds]
    header_size = 52
    bank_offset = header_size
    bank = struct.pack('<ii', 0, len(waves)) + bank_name.encode().ljust(64, b'\0') + struct.pack('<iii', 24, 64, 4)
    meta_offset = bank_offset + len(bank)
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23)  # PCM, one channel, 22050 Hz, block align 2
    meta, data = b'', b''
    for w in waves:
        meta += struct.pack('<iiiiii', 0, fmt, len(data), len(w), 0, 0)
        data += w
    data_offset = meta_offset + len(meta)
    head = b'WBND' + struct.pack('<ii', 46, 44)
    head += struct.pack('<10i', bank_offset, len(bank), meta_offset, len(meta), 0, 0, 0, 0, data_offset, len(data))
    return head + bank + meta + data


def xsb(bank_names, cues):
    """Simple cues only: each plays one wave. cues are (name, category index, bank index, track)."""
    header_size = 74
    bank_names_offset = header_size
    bank_table = b''.join(b.encode().ljust(64, b'\0') for b in bank_names)
    cues_offset = bank_names_offset + len(bank_table)
    sounds_offset = cues_offset + 5 * len(cues)
    names = b''.join(c[0].encode() + b'\0' for c in cues)
    cue_table, sounds = b'', b''
    for name, category, bank, track in cues:
        cue_table += struct.pack('<BI', 0, sounds_offset + len(sounds))
        sounds += struct.pack('<BHBhBHHB', 0, category, ZERO_DB, 0, 0, 12, track, bank)
    names_offset = sounds_offset + len(sounds)
    head = b'SDBK' + struct.pack('<HHHIIB', 46, 43, 0, 0, 0, 1)
    head += struct.pack('<HHHHBHHH', len(cues), 0, 0, 0, len(bank_names), len(cues), len(names), 0)
    head += struct.pack('<10I', cues_offset, 0, names_offset, 0, 0, 0, bank_names_offset, 0, 0, 0)
    write('Audio/Sound Bank.xsb', head + bank_table + cue_table + sounds + names)


def audio():
    xgs()
    # Both banks are loaded into memory; every cue plays from the "Music Bank": track 0 for
    # effects, track 1 for music.
    write('Audio/Wave Bank.xwb', xwb('Wave Bank', [0.1]))
    write('Audio/Music Bank.xwb', xwb('Music Bank', [0.1, 1.0]))
    cues = [(c, CATEGORIES.index('Default'), 0, 0) for c in CUES]
    cues += [(c, CATEGORIES.index('Music'), 0, 1) for c in MUSIC_CUES]
    xsb(['Music Bank'], cues)


if __name__ == '__main__':
    for name, size in TEXTURES.items():
        texture(name, size)
    texture('safe720', FULL)
    clouds_effect()
    audio()
