#!/usr/bin/env python3
"""Device stand-in (not part of the product): a plain laser distance sensor behind a serial port.

It opens a pseudo-terminal, links COM<n> in the folder it is started from to it, and answers the
ASCII protocol the utilities speak, one "\\r\\n"-terminated command at a time:
  s<id>c                  -> g<id>?                 stop
  s<id><name>+<value...>  -> g<id><name>?           set: the value is stored
  s<id><name>             -> g<id><name>+<value>    get: the stored value
  s<id>g                  -> g<id>g+<8 digits>      distance read, from --distance (1/10 mm)
  s<id>o, s<id>s          -> g<id>?, g<id>s?        laser on, save
  s<id>d                  -> g<id>?                 factory defaults: the stored values start anew
  s<id>sn, s<id>sv        -> g<id>sn+<serial>, g<id>sv+<interface and module version>
  s<id>re, s<id>ce        -> g<id>re+<code>+<code>..., g<id>ce?   read, clear the error stack
  anything else           -> g<id>@E203             (the code goes onto the error stack)
Identification, the rule Connection.Identify reads: the first two of the serial number's 8 digits
name the generation (GENERATIONS below). LSM-3, LSM-C, LSM4 and ELM4 take bare commands: "c" -> "?",
"N02N" -> "12<serial>", "g"/"sd" -> "gg+<8 digits>"/"gsd+<8 digits>", errors "@E<code>".
Usage: device.py [--port N] [--generation NAME] [--id ID] [--distance D] [--serial N]
                 [--version IIIIMMMM] [--errors C,C]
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
GENERATIONS = ["CALROREX_A", "CALROREX_B", "CALROREX_C", "FLS_C", "EDS_C", "D_SERIES",
               "LSM_3", "LSM_C", "LSM4", "ELM4"]
BARE = ("LSM_3", "LSM_C", "LSM4", "ELM4")
# Stored values after a factory default: analog 4 mA, error level 3.5 mA, 0.5 to 30 m, auto start 0.1 s.
DEFAULTS = {"vm": "+1", "ve": "+35", "v": "+5+300", "A": "+10"}


class Device:
    def __init__(self, args):
        self.id = str(args.id)
        self.bare = args.generation in BARE
        self.distance = args.distance
        self.serial = "%02d%06d" % (10 + GENERATIONS.index(args.generation), args.serial)
        self.fixed = {"sn": "+" + self.serial, "sv": "+" + args.version}
        self.values = dict(DEFAULTS)
        self.errors = [int(code) for code in args.errors.split(",") if code]

    def error(self, reply, code):
        self.errors = ([code] + self.errors)[:15]
        return reply + "@E%d" % code

    def answer(self, line):
        if self.bare:
            return self.answer_bare(line)
        prefix = "s" + self.id
        reply = "g" + self.id
        if not line.startswith(prefix):
            return self.error(reply, 203)
        cmd = line[len(prefix):]
        if cmd in ("c", "o"):
            return reply + "?"
        if cmd == "d":
            self.values = dict(DEFAULTS)
            return reply + "?"
        if cmd in ("s", "ce"):
            if cmd == "ce":
                self.errors = []
            return reply + cmd + "?"
        if cmd == "g":
            return reply + "g+%08d" % self.distance
        if cmd == "re":
            return reply + "re+" + "+".join(str(code) for code in self.errors or [0])
        if cmd in self.fixed:
            return reply + cmd + self.fixed[cmd]
        m = SET_OR_GET.match(cmd)
        if not m:
            return self.error(reply, 203)
        name, value = m.groups()
        if value is not None:
            self.values[name] = value
            return reply + name + "?"
        if name in self.values:
            return reply + name + self.values[name]
        return self.error(reply, 203)


    def answer_bare(self, line):
        if line in ("c", "o"):
            return "?"
        if line == "N02N":
            return "12" + self.serial
        if line in ("g", "sd"):
            return "g%s+%08d" % (line, self.distance)
        return self.error("", 203)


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
    parser.add_argument("--generation", default="D_SERIES", choices=GENERATIONS, help="device generation (default D_SERIES)")
    parser.add_argument("--id", type=int, default=0, help="module id (default 0)")
    parser.add_argument("--distance", type=int, default=12345, help="distance in 1/10 mm")
    parser.add_argument("--serial", type=int, default=1234, help="serial number after the generation code (6 digits)")
    parser.add_argument("--version", default="00120520", help="interface version digits, then 4 module version digits")
    parser.add_argument("--errors", default="", help="error stack at start, newest first, e.g. 234,255")
    args = parser.parse_args()
    serve(Device(args), args.port)


if __name__ == "__main__":
    main()
