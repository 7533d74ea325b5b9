#!/usr/bin/env bash
# Serial device stand-in, part 2 of 2: builds stubs/ptymodem.so (see ptymodem.c) with gcc and,
# given two link names, joins them as a socat pseudo-terminal pair until stopped. What is written
# to one end can be read at the other.
# Usage: stubs/serialpair.sh [LINK1 LINK2]; mono needs LD_PRELOAD=<this folder>/ptymodem.so.
set -eu
here=$(dirname "$(realpath "$0")")
gcc -shared -fPIC -O2 -o "$here/ptymodem.so" "$here/ptymodem.c" -ldl
if [ $# -eq 2 ]; then
  exec socat pty,raw,echo=0,link="$1" pty,raw,echo=0,link="$2"
fi
