#!/usr/bin/env python3
"""Device stand-in (not part of the product): a plain laser distance sensor behind a serial port.

It opens a pseudo-terminal, links COM<n> in the folder it is started from to it, and answers the
ASCII protocol the utilities speak, one "\\r\\n"-terminated command at a time:
  s<id>c                  -> g<id>?                 stop
  s<id><name>+<value...>  -> g<id><name>?           set: the value is stored
  s<id><name>             -> g<id><name>+<value>    get: the stored value
  s<id>g                  -> g<id>g+<8 digits>      distance read, from --distance (1/10 mm)
  anything else           -> g<id>@E203
Usage: device.py [--port N] [--id ID] [--distance D]
Programs that open the port run with LD_PRELOAD=stubs/ptyshim.so (see ptyshim.c).
"""
import argparse
import os
import pty
import re
import signal
import sys
import tty

SET_OR_GET = re.compile(r"^([A-Za-z]+\d?|\d)([+-].*)?$")


class Device:
    def __init__(self, args):
        self.id = str(args.id)
        self.distance = args.distance
        self.values = {}

    def answer(self, line):
        prefix = "s" + self.id
        reply = "g" + self.id
        if not line.startswith(prefix):
            return reply + "@E203"
        cmd = line[len(prefix):]
        if cmd == "c":
            return reply + "?"
        if cmd == "g":
            return reply + "g+%08d" % self.distance
        m = SET_OR_GET.match(cmd)
        if not m:
            return reply + "@E203"
        name, value = m.groups()
        if value is not None:
            self.values[name] = value
            return reply + name + "?"
        if name in self.values:
            return reply + name + self.values[name]
        return reply + "@E203"


def serve(device, port):
    master, slave = pty.openpty()
    tty.setraw(slave)
    link = "COM%d" % port
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    signal.signal(signal.SIGTERM, lambda *_: sys.exit(0))
    received = b""
    try:
        while True:
            received += os.read(master, 4096)
            while b"\r\n" in received:
                line, received = received.split(b"\r\n", 1)
                answer = device.answer(line.decode("latin-1"))
                if answer is not None:
                    os.write(master, (answer + "\r\n").encode("latin-1"))
    finally:
        os.remove(link)


def main():
    parser = argparse.ArgumentParser(description="Laser sensor stand-in on a pseudo-terminal")
    parser.add_argument("--port", type=int, default=1, help="n of the link COM<n> (default 1)")
    parser.add_argument("--id", type=int, default=0, help="module id (default 0)")
    parser.add_argument("--distance", type=int, default=12345, help="distance in 1/10 mm")
    args = parser.parse_args()
    serve(Device(args), args.port)


if __name__ == "__main__":
    main()
