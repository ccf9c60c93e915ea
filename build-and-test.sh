#!/usr/bin/env bash
# Builds everything, sets up the serial line (socat's two linked pseudo-terminals and the preload
# library that lets Mono's SerialPort open one), runs the tests under xvfb-run, and cleans up.
set -eu
cd "$(dirname "$0")"
gcc -shared -fPIC -o stubs/serial/libptyioctl.so stubs/serial/ptyioctl.c -ldl
dotnet build tests
line=$(mktemp -d)
socat pty,raw,echo=0,link="$line/ttyTerminal" pty,raw,echo=0,link="$line/ttyCard" &
trap 'kill $!; rm -rf "$line"' EXIT
while [ ! -e "$line/ttyCard" ]; do sleep 0.1; done
SERIAL_TERMINAL="$line/ttyTerminal" SERIAL_CARD="$line/ttyCard" LD_PRELOAD="$PWD/stubs/serial/libptyioctl.so" \
    xvfb-run -a dotnet test tests --no-build
