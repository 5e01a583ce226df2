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
Measuring (the distance steps by 1 mm per reading of a tracking stream or buffer read):
  s<id>[u]h+<n>           -> g<id>[u]h+<8 digits>, repeated every sample time until a stop
  s<id>[u]f+<n>, [u]A+<n> -> g<id>[u]f?, g<id>[u]A?  buffering or auto start runs; "q"/"uq" read it
  s<id>[u]q               -> g<id>[u]q+<8 digits>, or g<id>@E212 when no such mode runs
  s<id>t, s<id>RI         -> g<id>t+<1/10 degree C>, g<id>RI+<input state>
  a mode command while another mode runs -> g<id>@E212
Settings: s<id>uc+a+b echoes g<id>uc+<8 digits>+<8 digits>; s<id>id+n answers g<id>id? and the
device then answers as module n; s<id>ado+k / afi+k are kept per k; STX "RQ" EOT (Nordenia
request) answers g<id>g+<8 digits>.
Firmware download: "dl" -> "dl?" (D-Series, LSM4, ELM4: the module image follows, answered with
"?\r\n?\r\n" once the data stops), "dlif" -> "dlif?", "dlrte" -> "dlrte?" (D-Series Industrial
Ethernet adapter: "I" -> part number, block size and version; "D<6-digit size>" -> "STARTDWLD";
"NEXTDATA" after each 76-byte block; "MD5:<16 digest bytes>" after the last; "A000000" -> "ERROR:1003").
Identification, the rule Connection.Identify reads: the first two of the serial number's 8 digits
name the generation (GENERATIONS below). LSM-3, LSM-C, LSM4 and ELM4 take bare commands: "c" -> "?",
"N02N" -> "12<serial>", "g"/"sd" -> "gg+<8 digits>"/"gsd+<8 digits>", errors "@E<code>".
Usage: device.py [--port N] [--generation NAME] [--id ID] [--distance D] [--serial N]
                 [--version IIIIMMMM] [--errors C,C] [--refuse NAME,NAME]
Programs that open the port run with LD_PRELOAD=stubs/ptyshim.so (see ptyshim.c).
"""
import argparse
import hashlib
import os
import select
import time
import pty
import re
import signal
import sys
import tty

SET_OR_GET = re.compile(r"^([A-Za-z]+\d?|\d)([+-].*)?$")
GENERATIONS = ["CALROREX_A", "CALROREX_B", "CALROREX_C", "FLS_C", "EDS_C", "D_SERIES",
               "LSM_3", "LSM_C", "LSM4", "ELM4"]
BARE = ("LSM_3", "LSM_C", "LSM4", "ELM4")
# Stored values after a factory default: analog 4 mA, error level 3.5 mA, 0.5 to 30 m, auto start
# 0.1 s, and what "File > Load from device" reads: sample times, digital outputs and their
# settings, characteristic, filter, offset/gain, output protocol, SSI, distance jump.
DEFAULTS = {"vm": "+1", "ve": "+35", "v": "+5+300", "A": "+10", "uA": "+10", "f": "+100", "uf": "+100",
            "um": "+0", "ot": "+0", "1": "+10000+9000", "2": "+20000+19000", "ado+1": "+000+000+00001000",
            "ado+2": "+000+000+00001000", "DI1": "+0", "mc": "+0", "uc": "+0+0", "fi": "+0+0+0",
            "uof": "+0", "uga": "+1+1", "uo": "+0", "SSI": "+1", "SSIe": "+0", "afi+1": "+0"}
# Field widths of get answers (zero padded digits), as the utilities parse them.
WIDTHS = {"fi": 2, "uo": 8, "mc": 8, "uc": 8, "v": 8, "1": 8, "2": 8}
# Settings kept per number: "s<id>ado+1" reads, "s<id>ado+1+..." sets digital output 1.
KEYED = ("ado", "afi")
# Generations whose module (and EDS-C's interface board) load firmware through the R8C boot loader.
R8C = ("EDS_C", "LSM_3", "CALROREX_C", "FLS_C", "LSM_C")


class Device:
    def __init__(self, args):
        self.id = str(args.id)
        self.bare = args.generation in BARE
        self.distance = args.distance
        self.serial = "%02d%06d" % (10 + GENERATIONS.index(args.generation), args.serial)
        self.fixed = {"sn": "+" + self.serial, "sv": "+" + args.version}
        self.values = dict(DEFAULTS)
        self.errors = [int(code) for code in args.errors.split(",") if code]
        self.temperature = args.temperature
        self.input = args.input
        self.time_unit = 1000.0 if args.generation == "D_SERIES" else 100.0
        self.readings = 0
        self.mode = None          # "h", "uh", "f", "uf", "A", "uA" while a mode runs
        self.stream = None        # (line prefix, period in s) of a tracking stream
        self.next_reading = 0.0
        self.download = None      # "velaro" or "rte" while firmware bytes are expected
        self.generation = args.generation
        self.mute_download = args.mute_download
        self.refuse = args.refuse.split(",")

    def reading(self):
        self.readings += 1
        return "+%08d" % (self.distance + 10 * self.readings)

    def start(self, reply, name, value):
        """Starts tracking (h), buffering (f) or auto start (A), user variants with "u"."""
        if self.mode is not None and self.mode != name:
            return self.error(reply, 212)
        self.mode = name
        if name.endswith("h"):
            period = max(int(value) / self.time_unit, 0.1)
            self.stream = (reply + name, period)
            self.next_reading = time.time() + period
            return reply + name + self.reading()
        return reply + name + "?"

    def stop(self):
        self.mode = None
        self.stream = None

    def due(self):
        """Seconds until the next line of a tracking stream or the end of a module image, or None."""
        if self.download == "velaro" and self.image:
            return max(0.0, self.last_byte + 0.3 - time.time())
        return None if self.stream is None else max(0.0, self.next_reading - time.time())

    def tick(self):
        if self.download == "velaro":
            self.download = None
            return "?\r\n?"
        self.next_reading = time.time() + self.stream[1]
        return self.stream[0] + self.reading()

    def start_download(self, kind):
        self.stop()
        self.download = kind
        self.image = b""
        self.size = None
        self.blocks = 0

    def raw(self, data):
        """Takes firmware bytes; gives what the boot loader or adapter answers."""
        self.last_byte = time.time()
        self.image += data
        if self.download == "velaro":
            return b""
        if self.download in ("dsif", "calrorex"):
            return self.interface_board()
        if self.download == "r8c":
            return self.r8c()
        out = b""
        if self.size is None:
            if self.image.startswith(b"I"):
                self.image = self.image[1:]
                out += b"500700 B 01020304"
            if self.image.startswith(b"A000000"):
                self.download = None
                return out + b"ERROR:1003"
            if self.image.startswith(b"D") and len(self.image) >= 7:
                self.size = int(self.image[1:7])
                self.image = self.image[7:]
                out += b"STARTDWLD"
        if self.size is not None:
            while len(self.image) >= 76 * (self.blocks + 1) and len(self.image) < self.size:
                self.blocks += 1
                out += b"NEXTDATA"
            if len(self.image) >= self.size:
                self.download = None
                out += b"MD5:" + hashlib.md5(self.image[:self.size]).digest()
        return out

    def error(self, reply, code):
        self.errors = ([code] + self.errors)[:15]
        return reply + "@E%d" % code

    def answer(self, line):
        if line in ("dl", "dlif", "dlrte"):
            if self.mute_download:
                return None
            if line == "dl" and self.generation in ("D_SERIES", "LSM4", "ELM4"):
                self.start_download("velaro")
            if line == "dlrte" and self.generation == "D_SERIES":
                self.start_download("rte")
            if line == "dlif" and self.generation == "D_SERIES":
                self.start_download("dsif")
            elif line == "dlif" and self.generation in ("CALROREX_A", "CALROREX_B", "CALROREX_C", "FLS_C"):
                self.start_download("calrorex")
            elif (line == "dlif" and self.generation == "EDS_C") or (line == "dl" and self.generation in R8C):
                self.start_download("r8c")
            return line + "?"
        if self.bare:
            return self.answer_bare(line)
        prefix = "s" + self.id
        reply = "g" + self.id
        if line in ("c", "h"):  # CALROREX-A tracks and stops with bare commands
            return self.answer_bare(line)
        if not line.startswith(prefix):
            return self.error(reply, 203)
        cmd = line[len(prefix):]
        if cmd.split("+")[0] in self.refuse:
            return self.error(reply, 203)
        if cmd in ("c", "o"):
            if cmd == "c":
                self.stop()
            return reply + "?"
        if cmd == "d":
            self.stop()
            self.values = dict(DEFAULTS)
            return reply + "?"
        m = re.match(r"^(u?[hfA])\+(\d+)$", cmd)
        if m:
            if not m.group(1).endswith("h"):
                self.values[m.group(1)] = "+" + m.group(2)
            return self.start(reply, m.group(1), m.group(2))
        if cmd in ("q", "uq"):
            if self.mode in (cmd[:-1] + "f", cmd[:-1] + "A"):
                return reply + cmd + self.reading()
            return self.error(reply, 212 if self.mode else 210)
        if cmd in ("g", "ug"):
            return reply + cmd + "+%08d" % self.distance
        if cmd == "t":
            return reply + "t+%d" % self.temperature
        if cmd == "RI":
            return reply + "RI+%d" % self.input
        if cmd in ("s", "ce"):
            if cmd == "ce":
                self.errors = []
            return reply + cmd + "?"
        if cmd == "re":
            return reply + "re+" + "+".join(str(code) for code in self.errors or [0])
        if cmd in self.fixed:
            return reply + cmd + self.fixed[cmd]
        m = SET_OR_GET.match(cmd)
        if not m:
            return self.error(reply, 203)
        name, value = m.groups()
        if name in KEYED and value is not None:
            key = re.match(r"^([+-]\d+)(.*)$", value)
            name, value = name + key.group(1), key.group(2) or None
        if name == "id" and value is not None:
            self.id = str(int(value))
            return reply + "id?"
        if value is not None:
            if name == "fi" and int(self.fixed["sv"][-4:]) < 500:  # module firmware without filter
                return self.error(reply, 203)
            self.values[name] = value
            if name == "uc":
                return reply + name + self.formatted(name)
            return reply + name + "?"
        if name in self.values:
            return reply + name + self.formatted(name)
        return self.error(reply, 203)

    def formatted(self, name):
        if name not in WIDTHS:
            return self.values[name]
        return "".join(sign + digits.zfill(WIDTHS[name]) for sign, digits in re.findall(r"([+-])(\d+)", self.values[name]))


    def answer_bare(self, line):
        if line in ("c", "o"):
            if line == "c":
                self.stop()
            return "?"
        if line in ("h", "td"):
            self.mode = line
            self.stream = ("g" + line, 0.1)
            self.next_reading = time.time() + 0.1
            return None
        if line == "t":
            return "gt+%d" % self.temperature
        if line == "N02N":
            return "12" + self.serial
        if line in ("g", "sd"):
            return "g%s+%08d" % (line, self.distance)
        return self.error("", 203)


    def interface_board(self):
        """Interface boot loader: "d" starts it; each block is 1030 bytes (D-Series) or 2048 bytes
        (CALROREX) and a 2-byte sum; the first block is answered "t" (on D-Series the host's "d"
        that follows with "b"); every further block "b"; the first block of zeros (the padding
        after the image) "cx"."""
        length = 1030 if self.download == "dsif" else 2048
        out = b""
        if self.size is None:
            if self.image[:1] != b"d":
                return out
            self.image, self.size, out = b"", 0, b"d"
        while True:
            if self.download == "dsif" and self.blocks == 1 and self.size == 0 and self.image[:1] == b"d":
                self.image, self.size = self.image[1:], 1
                out += b"b"
            elif len(self.image) >= length + 2:
                block, self.image = self.image[:length], self.image[length + 2:]
                self.blocks += 1
                if not any(block):
                    self.download = None
                    return out + b"cx"
                out += b"t" if self.blocks == 1 else b"b"
            else:
                return out


    def r8c(self):
        """R8C boot loader: "d" starts it; blocks are 22 bytes and a check byte; the first block
        is answered with 13 characters naming the image's generation, parameter and software
        version (its first 3 bytes) twice, as requested and as found; every further block "b";
        the first block of zeros (the padding after the image) "c"."""
        out = b""
        if self.size is None:
            if self.image[:1] != b"d":
                return out
            self.image, self.size, out = b"", 0, b"d"
        while len(self.image) >= 23:
            block, self.image = self.image[:22], self.image[23:]
            self.blocks += 1
            if self.blocks == 1:
                out += block[:3] + b"-------" + block[:3]
            elif not any(block):
                self.download = None
                return out + b"c"
            else:
                out += b"b"
        return out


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
            ready, _, _ = select.select([master], [], [], device.due())
            if not ready:
                os.write(master, (device.tick() + "\r\n").encode("latin-1"))
                continue
            if device.download:
                os.write(master, device.raw(os.read(master, 4096)))
                continue
            received += os.read(master, 4096)
            if b"\x02RQ\x04" in received:  # Nordenia request: the distance as a distance answer
                received = received.replace(b"\x02RQ\x04", b"")
                os.write(master, ("g%sg+%08d\r\n" % (device.id, device.distance)).encode("latin-1"))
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
    parser.add_argument("--temperature", type=int, default=235, help="temperature in 1/10 degree C")
    parser.add_argument("--input", type=int, default=0, help="state of digital input DI1 (0 or 1)")
    parser.add_argument("--mute-download", action="store_true", help="leave dl, dlif and dlrte unanswered")
    parser.add_argument("--refuse", default="", help="commands answered with @E203, e.g. s,sv")
    parser.add_argument("--errors", default="", help="error stack at start, newest first, e.g. 234,255")
    args = parser.parse_args()
    serve(Device(args), args.port)


if __name__ == "__main__":
    main()
