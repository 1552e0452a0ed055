#!/usr/bin/env bash
# Builds the program, the serial shim and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
gcc -shared -fPIC -O2 -o build/ptyshim.so stubs/ptyshim.c -ldl
dotnet build tests/CPS_NoneDisplay.Tests.csproj -c Release -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# The whole run gets five minutes, so a transfer that hangs fails it instead of stalling.
LD_PRELOAD="$PWD/build/ptyshim.so" timeout 300 mono "$runner" tests/bin/Release/net48/CPS_NoneDisplay.Tests.dll -noshadow -parallel none
