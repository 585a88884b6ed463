#!/usr/bin/env python3
# Stand-in for the HF25 weld power supply (a serial device). It opens a pseudo-terminal pair and links
# its far end to a stable path (default /tmp/HF25), the port name the HF25 serial settings file gives.
# It answers the "#01 <command>" lines the program sends with "#1 <command>", keeps the schedule sent
# with SCHEDULE SET in the slot chosen by LOAD n, and gives it back on "SCHEDULE GET".
# Usage: python3 stubs/HF25/hf25sim.py [link-path]
import os, pty, signal, sys, tty

link = sys.argv[1] if len(sys.argv) > 1 else "/tmp/HF25"
master, slave = pty.openpty()
tty.setraw(slave)
if os.path.lexists(link):
    os.remove(link)
os.symlink(os.ttyname(slave), link)


def stop(*_):
    if os.path.islink(link) and os.readlink(link) == os.ttyname(slave):
        os.remove(link)
    sys.exit(0)


signal.signal(signal.SIGTERM, stop)
signal.signal(signal.SIGINT, stop)

schedules = {}      # slot number -> list of (field, value)
slot = 0
pending = None      # fields of a SCHEDULE SET still being received


def answer(cmd):
    global slot, pending
    words = cmd.split()
    if cmd == "SYNC" or cmd.startswith("STATE "):
        return cmd
    if len(words) == 2 and words[0] == "LOAD" and words[1].isdigit():
        slot = int(words[1])
        return cmd
    if cmd == "SCHEDULE SET":
        pending = []
        return None                     # the reply follows the schedule's last field
    if cmd == "SCHEDULE GET":
        return "SCHEDULE " + " ".join(f + " " + v for f, v in schedules.get(slot, []))
    return "ERROR " + cmd


def reply(text):
    os.write(master, ("#1 " + text + "\r\n").encode())


print("HF25 stand-in on " + link + " -> " + os.ttyname(slave), flush=True)
buf = b""
while True:
    buf += os.read(master, 4096)
    while b"\n" in buf:
        raw, buf = buf.split(b"\n", 1)
        line = raw.decode(errors="replace").strip()
        if not line:
            continue
        if line.startswith("#"):
            pending = None
            text = answer(line.split(" ", 1)[1].strip() if " " in line else "")
            if text is not None:
                reply(text)
        elif pending is not None:
            field, _, value = line.partition(" ")
            pending.append((field, value.strip()))
            if field == "SQUEEZE":
                schedules[slot], pending = pending, None
                reply("SCHEDULE SET")
