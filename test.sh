#!/usr/bin/env bash
# Builds the program, the serial shim and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
gcc -shared -fPIC -O2 -o build/ptyshim.so stubs/ptyshim.c -ldl
dotnet build tests/CPS_NoneDisplay.Tests.csproj -c Release -nologo -v q
runner=$(find ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48 -name xunit.console.exe)
LD_PRELOAD="$PWD/build/ptyshim.so" mono "$runner" tests/bin/Release/net48/CPS_NoneDisplay.Tests.dll -noshadow -parallel none
