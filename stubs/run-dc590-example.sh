#!/usr/bin/env bash
# Runs the Linear.IO example against the DC590 stand-in (stubs/DC590Board) on a pseudo-terminal made by
# socat, with the modem-line shim (stubs/bin/libmodemlines.so) preloaded, and stops the stand-in after.
set -u
cd "$(dirname "$0")/.."
dotnet build -v q --nologo >/dev/null || exit 1
dir=$(mktemp -d)
socat PTY,link="$dir/dc590",raw,echo=0 EXEC:"mono stubs/DC590Board/bin/Debug/net48/DC590Board.exe" 2>"$dir/board" & board=$!
until grep -q ready "$dir/board" 2>/dev/null; do sleep 0.1; done
LD_PRELOAD=$PWD/stubs/bin/libmodemlines.so mono Linear.IO/example/bin/Debug/net48/LinearIOExample.exe "$dir/dc590"
code=$?
kill "$board"
rm -rf "$dir"
exit $code
