#!/usr/bin/env bash
# Starts one program of this project with the device stand-in (stubs/device.py) on COM1.
# Usage: bash stubs/start.sh EDSStartup|BraveNo [stand-in options, see device.py --help]
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
program=$1
shift
case "$program" in
	EDSStartup) dir=$root/002_EDSStartup/bin/Debug/net48 ;;
	BraveNo) dir=$root/001_BraveNo/bin/Debug/net48 ;;
	*) echo "usage: $0 EDSStartup|BraveNo [stand-in options]" >&2; exit 2 ;;
esac
gcc -shared -fPIC -o "$root/stubs/ptyshim.so" "$root/stubs/ptyshim.c" -ldl
cd "$dir"
python3 "$root/stubs/device.py" "$@" &
standin=$!
trap 'kill $standin' EXIT
sleep 0.5
LD_PRELOAD="$root/stubs/ptyshim.so" mono "$program.exe"
