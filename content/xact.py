#!/usr/bin/env python3
"""Build blank placeholder XACT sound files (stand-ins for the game's missing audio).

Writes xna_tank.xgs, "Wave Bank.xwb" and "Sound Bank.xsb" in the binary layout
that MonoGame's Microsoft.Xna.Framework.Audio AudioEngine / WaveBank / SoundBank
read at run time (see MonoGame.Framework/Audio/Xact/*.cs).  Every cue plays a
short stretch of silence; "mecha21" loops until stopped.  Output is deterministic.

Usage: python3 content/xact.py OUTDIR
"""
import os
import struct
import sys

CUES = ["cursor02", "gun09_r", "beep00", "pi73", "mecha21", "mecha23_a", "gun17",
        "gun00", "gun00_b", "crash23", "bom32", "bom33", "metal05", "kachi42"]
LOOPING = {"mecha21"}

CATEGORIES = ["Global", "Default", "Music"]   # cues use "Default" (index 1)
DEFAULT_CATEGORY = 1

# Variable flags: 1 = public, 2 = read-only, 4 = per cue instance, 8 = reserved.
# Cue.Apply3D (and PlayCue with listener/emitter) looks up the cue variables
# "Distance" and "OrientationAngle", so they must exist.
VARIABLES = [  # (name, flags, initial, min, max)
    ("SpeedOfSound", 0x09, 343.5, 0.0, 1000000.0),
    ("Distance", 0x0D, 0.0, 0.0, 3.4e38),
    ("DopplerPitchScalar", 0x0D, 1.0, 0.0, 4.0),
    ("OrientationAngle", 0x0D, 0.0, -180.0, 180.0),
    ("Pitch", 0x05, 0.0, 0.0, 5.0),
]

WAVE_BANK_NAME = "Wave Bank"
RATE, CHANNELS, BLOCK_ALIGN = 22050, 1, 2   # 16-bit mono PCM
SAMPLES = RATE // 10                         # 0.1 s of silence
VOLUME_0DB = 0xB4                            # XACT volume byte meaning 0 dB


def names_blob(names):
    return b"".join(n.encode("ascii") + b"\0" for n in names)


def build_xgs():
    header_size = 77
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, VOLUME_0DB,
                                0x03 if name == "Music" else 0x02)  # 1 = music, 2 = public
                    for name in CATEGORIES)
    variables = b"".join(struct.pack("<Bfff", f, init, lo, hi)
                         for _, f, init, lo, hi in VARIABLES)
    cat_names = names_blob(CATEGORIES)
    var_names = names_blob(v[0] for v in VARIABLES)

    cats_off = header_size
    vars_off = cats_off + len(cats)
    cat_names_off = vars_off + len(variables)
    var_names_off = cat_names_off + len(cat_names)
    header = b"XGSF" + struct.pack(
        "<HHHIIB" "HHHHHHH" "IIIIIIIIIII",
        0, 42, 0, 0, 0, 1,                         # tool ver, format ver, crc, time, platform
        len(CATEGORIES), len(VARIABLES), 0, 0, 0, 0, 0,   # no RPC curves / DSP presets
        cats_off, vars_off, 0, 0, 0, 0, cat_names_off, var_names_off, 0, 0, 0)
    assert len(header) == header_size
    return header + cats + variables + cat_names + var_names


def build_xwb():
    data = bytes(SAMPLES * BLOCK_ALIGN)
    fmt = (0 | CHANNELS << 2 | RATE << 5 | BLOCK_ALIGN << 23 | 1 << 31)  # PCM, 16-bit
    bank_data = struct.pack("<II64sIII", 0, 1, WAVE_BANK_NAME.encode("ascii"),
                            24, 64, 4) + bytes(8)          # flags 0 = in-memory bank
    entry = struct.pack("<IIIIII", SAMPLES << 4, fmt, 0, len(data), 0, 0)

    bank_off = 52                                  # 12-byte header + 5 segments
    meta_off = bank_off + len(bank_data)
    wave_off = meta_off + len(entry)
    segments = [(bank_off, len(bank_data)), (meta_off, len(entry)),
                (0, 0), (0, 0), (wave_off, len(data))]  # no seek tables, no names
    header = b"WBND" + struct.pack("<II", 46, 44) + b"".join(
        struct.pack("<II", o, n) for o, n in segments)
    return header + bank_data + entry + data


# Complex sound (flags 1): category, volume, pitch, priority, filter, 1 clip,
# then the clip: volume, offset of its event list, filter flags, filter frequency.
SOUND_FMT = "<BHBhBHB" "BIHH"
# Clip event list: 1 event; info (id 1 = PlayWave, time 0), random offset;
# unknown, flags, track index, wave bank index, loop count, pan angle, pan arc.
CLIP_FMT = "<BIH" "BBHBBHH"


def build_xsb():
    header_size = 74
    cue_names = names_blob(CUES)
    sound_size = struct.calcsize(SOUND_FMT)
    clip_size = struct.calcsize(CLIP_FMT)

    bank_names_off = header_size
    cue_names_off = bank_names_off + 64
    simple_cues_off = cue_names_off + len(cue_names)
    sounds_off = simple_cues_off + 5 * len(CUES)
    clips_off = sounds_off + sound_size * len(CUES)

    simple_cues = sounds = clips = b""
    for i, name in enumerate(CUES):
        sound_off = sounds_off + i * sound_size
        clip_off = clips_off + i * clip_size
        simple_cues += struct.pack("<BI", 0, sound_off)
        sounds += struct.pack(SOUND_FMT, 0x01, DEFAULT_CATEGORY, VOLUME_0DB, 0, 0, 0, 1,
                              VOLUME_0DB, clip_off, 0, 0)
        loop_count = 255 if name in LOOPING else 0           # 255 = loop forever
        clips += struct.pack(CLIP_FMT, 1, 1, 0,              # 1 event: PlayWave at t=0
                             0, 0, 0, 0, loop_count, 0, 0)  # track 0 of wave bank 0

    header = b"SDBK" + struct.pack(
        "<HHHIIB" "HHHHBHHH" "IIIIIIIIII",
        0, 43, 0, 0, 0, 1,                         # tool ver, format ver, crc, time, platform
        len(CUES), 0, 0, len(CUES), 1, len(CUES), len(cue_names), 0,
        simple_cues_off, 0, cue_names_off, 0, 0, 0, bank_names_off, 0, 0, sounds_off)
    assert len(header) == header_size
    body = (WAVE_BANK_NAME.encode("ascii").ljust(64, b"\0") + cue_names
            + simple_cues + sounds + clips)
    return header + body


def write_xact(out_dir):
    os.makedirs(out_dir, exist_ok=True)
    for name, build in (("xna_tank.xgs", build_xgs), ("Wave Bank.xwb", build_xwb),
                        ("Sound Bank.xsb", build_xsb)):
        with open(os.path.join(out_dir, name), "wb") as f:
            f.write(build())


if __name__ == "__main__":
    if len(sys.argv) != 2:
        sys.exit("usage: xact.py OUTDIR")
    write_xact(sys.argv[1])
