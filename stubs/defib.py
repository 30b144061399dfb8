#!/usr/bin/env python3
"""Stand-in for the defibrillator that uploads files over a serial line with ZModem.

It opens a pty pair, prints the port ("PORT /dev/pts/N") and, with --link, makes a symlink to it
(for example ./COM7 for the Retriever). Then it uploads each file in its own ZModem session, the
way the receiver (010 ZModemParser and RALBERENModemReceiver) expects it: hex headers ending
CR LF XON, ZRQINIT -> ZRINIT, ZFILE with a ZCRCW subpacket "name\\0size\\0" -> ZRPOS, ZDATA with
1024-byte ZCRCG subpackets, a ZCRCQ every tenth (answered by ZACK) and a last ZCRCE, ZEOF -> ZRINIT,
ZFIN -> ZFIN. A ZRPOS from the receiver restarts the data at the position it asks for. A ZCAN from
the receiver cancels the file under way ("CANCELLED name") and the files after it are not sent.
With --sz it sends as a common ZModem batch sender does: all files in one session (the next ZFILE
answers the ZRINIT after ZEOF), "name\0size mtime mode\0" file info, and ZFILE and ZDATA as 32-bit
binary headers whose subpackets carry CRC-32.

usage: defib.py [--link PATH] [--timeout SECONDS] [--hold SECONDS] [--stall BYTES] [--sz] FILE...
Exit status 0 when every file was taken, 1 when one was skipped, cancelled or timed out.
"""
import argparse, binascii, os, re, select, sys, time, tty

ZPAD, ZDLE = b'*', 0x18
ZRQINIT, ZRINIT, ZACK, ZFILE, ZSKIP, ZFIN, ZRPOS, ZDATA, ZEOF, ZFERR, ZCAN = 0, 1, 3, 4, 5, 8, 9, 10, 11, 12, 16
ZCRCE, ZCRCG, ZCRCQ, ZCRCW = 0x68, 0x69, 0x6a, 0x6b
BLOCK, BLOCKS_PER_ACK = 1024, 10
HEADER = re.compile(rb'\*\*\x18B([0-9a-f]{14})')
SZ = False


def crc16(data):
    return binascii.crc_hqx(bytes(data), 0)


def hex_header(kind, pos=0):
    body = bytes([kind]) + pos.to_bytes(4, 'little')
    return b'**\x18B' + (body + crc16(body).to_bytes(2, 'big')).hex().encode() + b'\r\n\x11'


def data_header(kind, pos=0):
    if not SZ:
        return hex_header(kind, pos)
    body = bytes([kind]) + pos.to_bytes(4, 'little')
    return b'*\x18C' + escape(body + binascii.crc32(body).to_bytes(4, 'little'))


def escape(data):
    out = bytearray()
    for b in data:
        if b in (ZDLE, 0x11, 0x13, 0x91, 0x93):
            out += bytes([ZDLE, b ^ 0x40])
        else:
            out.append(b)
    return bytes(out)


def subpacket(data, end):
    if SZ:
        return escape(data) + bytes([ZDLE, end]) + escape(binascii.crc32(bytes(data) + bytes([end])).to_bytes(4, 'little'))
    return escape(data) + bytes([ZDLE, end]) + escape(crc16(bytes(data) + bytes([end])).to_bytes(2, 'big'))


class Line:
    def __init__(self, fd, timeout):
        self.fd, self.timeout, self.buf = fd, timeout, b''

    def send(self, data):
        os.write(self.fd, data)

    def header(self, wait):
        """Next header from the receiver as (type, position), or None when nothing came in time."""
        end = time.time() + wait
        while True:
            if bytes([ZDLE]) * 5 in self.buf:
                self.buf = b''
                return ZCAN, 0
            m = HEADER.search(self.buf)
            if m:
                self.buf = self.buf[m.end():]
                raw = bytes.fromhex(m.group(1).decode())
                if crc16(raw[:5]) == int.from_bytes(raw[5:], 'big'):
                    return raw[0], int.from_bytes(raw[1:5], 'little')
                continue
            left = end - time.time()
            if left <= 0 or not select.select([self.fd], [], [], left)[0]:
                return None
            self.buf += os.read(self.fd, 4096)

    def expect(self, kinds, resend=None, every=1.0):
        """Waits for one of kinds, sending resend again when `every` seconds pass unanswered; gives
        (type, pos). Other headers (a late answer to an earlier resend) are passed over."""
        end, again = time.time() + self.timeout, 0
        while time.time() < end:
            if resend and time.time() >= again:
                self.send(resend)
                again = time.time() + every
            got = self.header(min(again, end) - time.time() if resend else end - time.time())
            if got and (got[0] in kinds or got[0] == ZCAN):
                return got
        raise TimeoutError('no answer from the receiver')


def send_data(line, data, pos, stall=None):
    """Sends data from pos in one ZDATA frame; gives the header that answers ZEOF or a ZRPOS. With
    stall, it goes silent once that many bytes are sent."""
    line.send(data_header(ZDATA, pos))
    count = 0
    while pos < len(data):
        if stall is not None and pos >= stall:
            time.sleep(line.timeout)
            raise TimeoutError('stalled after %d bytes' % pos)
        chunk, pos, count = data[pos:pos + BLOCK], pos + BLOCK, count + 1
        if pos >= len(data):
            line.send(subpacket(chunk, ZCRCE))
        elif count % BLOCKS_PER_ACK == 0:
            line.send(subpacket(chunk, ZCRCQ))
            got = line.expect((ZACK, ZRPOS))
            if got[0] != ZACK:
                return got
        else:
            line.send(subpacket(chunk, ZCRCG))
    if not data:
        line.send(subpacket(b'', ZCRCE))
    return line.expect((ZRINIT, ZRPOS), hex_header(ZEOF, len(data)), 5.0)


def upload(line, path, stall=None, start=True, end=True):
    with open(path, 'rb') as f:
        data = f.read()
    name = os.path.basename(path)
    info = str(len(data)).encode() + (b' %o %o' % (int(os.path.getmtime(path)), 0o100644) if SZ else b'')
    got = line.expect((ZRINIT,), hex_header(ZRQINIT)) if start else (ZRINIT, 0)
    if got[0] != ZCAN:
        offer = data_header(ZFILE) + subpacket(name.encode('ascii') + b'\0' + info + b'\0', ZCRCW)
        got = line.expect((ZRPOS, ZSKIP, ZFERR), offer, 5.0)
    while got[0] == ZRPOS:
        got = send_data(line, data, got[1], stall)
    taken = got[0] == ZRINIT
    if got[0] != ZCAN and end:
        line.expect((ZFIN,), hex_header(ZFIN))
        line.send(b'OO')
    print('%s %s (%d bytes)' % ('SENT' if taken else 'CANCELLED' if got[0] == ZCAN else 'REFUSED', name, len(data)), flush=True)
    return taken, got[0] == ZCAN


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument('--link', help='make a symlink with this path to the pty')
    ap.add_argument('--timeout', type=float, default=60, help='seconds to wait for each answer')
    ap.add_argument('--hold', type=float, default=1, help='seconds to keep the line open at the end')
    ap.add_argument('--stall', type=int, help='go silent after this many bytes of the last file')
    ap.add_argument('--sz', action='store_true', help='one batch session, file date and mode, 32-bit CRCs')
    ap.add_argument('files', nargs='+')
    args = ap.parse_args()
    global SZ
    SZ = args.sz
    master, slave = os.openpty()
    tty.setraw(slave)
    port = os.ttyname(slave)
    if args.link:
        if os.path.lexists(args.link):
            os.remove(args.link)
        os.symlink(port, args.link)
    print('PORT %s' % port, flush=True)
    line, ok = Line(master, args.timeout), True
    try:
        for i, path in enumerate(args.files):
            taken, cancelled = upload(line, path, args.stall if path == args.files[-1] else None,
                                      not SZ or i == 0, not SZ or i == len(args.files) - 1)
            ok = taken and ok
            if cancelled:
                break
    except TimeoutError as e:
        print('TIMEOUT %s' % e, flush=True)
        ok = False
    time.sleep(args.hold)
    if args.link and os.path.islink(args.link):
        os.remove(args.link)
    return 0 if ok else 1


if __name__ == '__main__':
    sys.exit(main())
