#!/usr/bin/env python3
# Makes the placeholder string tables that the code's StringTable readers load as manifest
# resources; the project does not hold the real tables. Each entry the code reads at index n holds
# the token "s<n>" (a GUID made from n where the string goes to new Guid), cut to the room before the
# next index read: tokens, not text. Run from anywhere; rewrites both .bin files the same each time.
import os, re

ROOT = os.path.dirname(os.path.dirname(os.path.dirname(os.path.abspath(__file__))))
LIT = r'(0[xX][0-9a-fA-F]+|\d+)'
READ = re.compile(r'Read(?:Pooled)?String\s*\(\s*' + LIT + r'\s*\)')
GUID = re.compile(r'new\s+(?:System\.)?Guid\s*\(\s*\w+\.Read(?:Pooled)?String\s*\(\s*' + LIT + r'\s*\)\s*\)')

def scan(dirs):
    reads, guids = set(), set()
    for d in dirs:
        for base, subdirs, files in os.walk(os.path.join(ROOT, d)):
            subdirs.sort()
            for f in sorted(files):
                if f.endswith('.cs'):
                    src = open(os.path.join(base, f), encoding='utf-8-sig').read()
                    reads.update(int(m, 0) for m in READ.findall(src))
                    guids.update(int(m, 0) for m in GUID.findall(src))
    return sorted(reads), guids

def entry(text):  # length prefix as both readers read it: 0..127 in one byte, else 14 bits in two
    data = text.encode('utf-16-le')
    assert len(data) < 0x4000
    return (bytes([len(data)]) if len(data) < 0x80 else bytes([0x80 | len(data) >> 8, len(data) & 0xFF])) + data

def make(dirs, out, flag, same={}):
    reads, guids = scan(dirs)
    table = bytearray()
    for i, n in enumerate(reads):
        room = reads[i + 1] - n if i + 1 < len(reads) else 1 << 20
        text = full = '%032d' % same.get(n, n) if n in guids else 's%d' % n  # a GUID in the "N" form: n in its last digits
        if n in guids and len(entry(text)) > room:
            print('%s: no room for the GUID at %d' % (out, n))
        while len(entry(text)) > room:
            text = text[:-1]
        if text != full:
            print('%s: %d holds %r (room %d)' % (out, n, text, room))
        table += bytes(n - len(table)) + entry(text)
    with open(os.path.join(ROOT, out), 'wb') as f:
        f.write(bytes([flag]) + table)
    print('%s: %d indices, %d GUIDs %s' % (out, len(reads), len(guids), sorted(guids)))

make(['Logging/src'], 'Logging/src/Logging/StringTable.bin', 0)  # no bit 4: not inverted
# The viewer's log-file header markers (29534 plain, 29607 encrypted) check the markers the library's
# FileLogTarget writes (10793, 10866): one value read by two programs, so both tables hold one GUID.
make(['App/src'], 'App/src/StringTable.bin', 3, {29534: 10793, 29607: 10866})  # bit 1: no DES, bit 2: no inflate
