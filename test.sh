#!/usr/bin/env bash
# Builds everything and runs the xunit tests under mono and xvfb-run.
set -euo pipefail
cd "$(dirname "$0")"
./build.sh
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: *//')
LD_PRELOAD="$PWD/stubs/kernel32/bin/libkernel32.so" xvfb-run -a \
    mono "$packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" \
    tests/FastPower.Tests/bin/Debug/net48/FastPower.Tests.dll
