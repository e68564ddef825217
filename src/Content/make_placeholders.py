#!/usr/bin/env python3
"""Writes the game's placeholder content into OUTDIR (the build output's Content folder):
a blank, transparent texture for every name in textures.txt, as an XNB that MonoGame's
Texture2DReader reads, and the three XACT files (project.xgs, Sound Bank.xsb, Wave Bank.xwb)
with every cue of cues.txt playing one short silent wave in its category.

Usage: make_placeholders.py OUTDIR
"""
import os
import struct
import sys

HERE = os.path.dirname(os.path.abspath(__file__))
DEFAULT_SIZE = (64, 64)
CATEGORIES = ['Music', 'Sound']
WAVE_BANK_NAME = 'Wave Bank'
SILENCE = bytes(2 * 22050)  # one second of 16-bit mono silence at 22050 Hz


def read_list(name):
    with open(os.path.join(HERE, name)) as f:
        return [line.split() for line in f if line.strip() and not line.startswith('#')]


def seven_bit(n):
    out = bytearray()
    while n >= 0x80:
        out.append((n & 0x7F) | 0x80)
        n >>= 7
    out.append(n)
    return bytes(out)


def texture_xnb(width, height):
    """An uncompressed XNB holding one transparent Color texture of one level."""
    reader = b'Microsoft.Xna.Framework.Content.Texture2DReader'
    body = (seven_bit(1) + seven_bit(len(reader)) + reader + struct.pack('<i', 0)
            + seven_bit(0) + seven_bit(1)
            + struct.pack('<iIIII', 0, width, height, 1, width * height * 4))
    size = 10 + len(body) + width * height * 4
    return b'XNBd' + bytes([5, 0]) + struct.pack('<I', size) + body, width * height * 4


def project_xgs():
    names = b''.join(n.encode() + b'\0' for n in CATEGORIES)
    records_at = 77
    names_at = records_at + 10 * len(CATEGORIES)
    header = (b'XGSF' + struct.pack('<HHHII', 0, 42, 0, 0, 0) + b'\1'
              + struct.pack('<HHHHHHH', len(CATEGORIES), 0, 0, 0, 0, 0, 0)
              + struct.pack('<II', records_at, 0) + struct.pack('<4I', 0, 0, 0, 0)
              + struct.pack('<I', names_at) + struct.pack('<4I', 0, 0, 0, 0))
    # max instances 0xFF (no limit), no fades, volume 0xB4 (about 0 dB)
    records = b''.join(struct.pack('<BHHBHBB', 0xFF, 0, 0, 0, 0, 0xB4, 0) for _ in CATEGORIES)
    return header + records + names


def sound_bank_xsb(cues):
    n = len(cues)
    names = b''.join(c.encode() + b'\0' for c, _ in cues)
    bank_names_at = 74
    sounds_at = bank_names_at + 64
    cues_at = sounds_at + 12 * len(CATEGORIES)
    names_at = cues_at + 5 * n
    header = (b'SDBK' + struct.pack('<HHHII', 0, 43, 0, 0, 0) + b'\1'
              + struct.pack('<HHHH', n, 0, 0, n) + b'\1'
              + struct.pack('<HHH', len(CATEGORIES), len(names), 0)
              + struct.pack('<III', cues_at, 0, names_at) + struct.pack('<3I', 0, 0, 0)
              + struct.pack('<I', bank_names_at) + struct.pack('<3I', 0, 0, 0))
    bank_names = WAVE_BANK_NAME.encode().ljust(64, b'\0')
    # one simple sound a category, each playing track 0 of wave bank 0
    sounds = b''.join(struct.pack('<BHBhBHHB', 0, i, 0xB4, 0, 0, 0, 0, 0) for i in range(len(CATEGORIES)))
    simple = b''.join(struct.pack('<BI', 0, sounds_at + 12 * CATEGORIES.index(cat)) for _, cat in cues)
    return header + bank_names + sounds + simple + names


def wave_bank_xwb():
    bank_at = 52
    entries_at = bank_at + 84
    data_at = entries_at + 24
    header = b'WBND' + struct.pack('<II', 46, 44) + struct.pack(
        '<10I', bank_at, 84, entries_at, 24, 0, 0, 0, 0, data_at, len(SILENCE))
    bank = (struct.pack('<II', 0, 1) + WAVE_BANK_NAME.encode().ljust(64, b'\0')
            + struct.pack('<III', 24, 0, 4))
    # PCM, one channel, 22050 Hz, block alignment 2
    fmt = 0 | (1 << 2) | (22050 << 5) | (2 << 23)
    entry = struct.pack('<6I', 0, fmt, 0, len(SILENCE), 0, 0)
    return header + bank + entry + SILENCE


def write(path, data, zeros=0):
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, 'wb') as f:
        f.write(data)
        f.write(bytes(zeros))


def main(outdir):
    for row in read_list('textures.txt'):
        width, height = (int(row[1]), int(row[2])) if len(row) == 3 else DEFAULT_SIZE
        head, pixels = texture_xnb(width, height)
        write(os.path.join(outdir, row[0] + '.xnb'), head, pixels)
    cues = [(row[0], row[1]) for row in read_list('cues.txt')]
    write(os.path.join(outdir, 'XACT', 'project.xgs'), project_xgs())
    write(os.path.join(outdir, 'XACT', 'Sound Bank.xsb'), sound_bank_xsb(cues))
    write(os.path.join(outdir, 'XACT', 'Wave Bank.xwb'), wave_bank_xwb())


if __name__ == '__main__':
    main(sys.argv[1])
