#!/usr/bin/env bash
# Builds what is missing, starts the stand-in radio at /tmp/ttyRADIO (model: the first argument,
# YT-MINI when left out) and the program under Mono; the stand-in stops when the window closes.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
[ build/ptyshim.so -nt stubs/ptyshim.c ] || gcc -shared -fPIC -O2 -o build/ptyshim.so stubs/ptyshim.c -ldl
dotnet build src/CPS_NoneDisplay.csproj -c Release -nologo -v q >/dev/null
rm -f /tmp/ttyRADIO
python3 stubs/radio.py /tmp/ttyRADIO "$@" &
radio=$!
trap 'kill $radio 2>/dev/null' EXIT
while [ ! -L /tmp/ttyRADIO ]; do sleep 0.1; done
LD_PRELOAD="$PWD/build/ptyshim.so" mono src/bin/Release/net48/CPS_NoneDisplay.exe
