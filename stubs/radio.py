#!/usr/bin/env python3
"""Stand-in for the radio, which no one here has: a radio on a pseudo-terminal.

    python3 stubs/radio.py LINK [MODEL [KEY]] [echo] [silent]

links the pty's slave at LINK, prints one line when ready and answers the programming frames of a
MODEL radio (YT-MINI when left out; W1-PMW speaks the new protocol; any other name is sent as it
is, on the YT-MINI layout). It keeps the 0x3E0-0x3FF memory, starting from the factory values
below, and NAKs a check-key frame whose key isn't KEY ("XY@16" when left out). With echo it stands
behind a cable that hands back each byte the program sends, ahead of the reply; with silent it
answers the connect frame and then nothing more.
Every frame is 24 LEN 01 CMD ..., LEN counting the bytes after it; W1-PMW block replies and acks
end in one more byte, the XOR of the bytes after 24.
"""
import os
import pty
import sys
import tty

# Factory values: serial number (12 chars), band, jump, embedded text (16 chars), versions.
SERIAL = b"YT2026000001"
BAND = 1
JUMP = 2
TEXT = b"FACTORY TEXT 001"
YT_VERSION = b"V1.0.3"
W1_VERSION = b"V2.01"

BASE = 0x3E0
ACK = 0x06
NAK = 0x15


def main():
    echo = "echo" in sys.argv
    silent = "silent" in sys.argv
    for option in ("echo", "silent"):
        if option in sys.argv:
            sys.argv.remove(option)
    link = sys.argv[1]
    model = sys.argv[2] if len(sys.argv) > 2 else "YT-MINI"
    key = (sys.argv[3] if len(sys.argv) > 3 else "XY@16").encode().ljust(6, b"\0")
    new = model == "W1-PMW"
    memory = bytearray(SERIAL + bytes([BAND, JUMP, 0xFF, 0xFF]) + TEXT)

    def send(payload, trailing=new):
        body = b"\x01" + payload
        if trailing:
            check = 0
            for b in bytes([len(body) + 1]) + body:
                check ^= b
            body += bytes([check])
        os.write(master, b"\x24" + bytes([len(body)]) + body)

    def ack(ok, cmd):
        # W1-PMW puts the ack of a check-key frame one byte later, after the command byte.
        send((bytes([cmd]) if new and cmd is not None else b"") + bytes([ACK if ok else NAK]))

    master, slave = pty.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    print("radio %s ready at %s" % (model, link), flush=True)

    buf = b""
    while True:
        data = os.read(master, 256)
        if echo:
            os.write(master, data)
        buf += data
        while True:
            start = buf.find(b"\x24")
            if start < 0:
                buf = b""
                break
            buf = buf[start:]
            if len(buf) < 2 or len(buf) < 2 + buf[1]:
                break
            frame, buf = buf[:2 + buf[1]], buf[2 + buf[1]:]
            if len(frame) < 4:
                continue
            cmd = frame[3]
            if cmd == 0x02 and frame[4:11] == b"CONNECT":
                if new:
                    send(b"W1-PMW\0" + bytes([memory[12]]) + W1_VERSION, False)
                else:
                    send(model.encode()[:7].ljust(7, b" ") + bytes([memory[12]]) + YT_VERSION, False)
            elif silent:
                continue
            elif len(frame) == 10:
                ack(frame[4:10] == key, cmd)
            elif frame[4:7] == b"END":
                ack(True, None)
            else:
                offset = ((frame[4] << 8) | frame[5]) - BASE
                count = frame[6]
                if offset < 0 or offset + count > len(memory):
                    ack(False, None)
                elif cmd == 0x52:
                    send(frame[3:7] + bytes(memory[offset:offset + count]))
                elif cmd == 0x57:
                    memory[offset:offset + count] = frame[7:7 + count]
                    ack(True, None)


if __name__ == "__main__":
    main()
