#!/usr/bin/env bash
# Builds the solution and the kernel32 stand-in (stubs/kernel32/bin/libkernel32.so).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build FastPower.sln -v q -nologo
mkdir -p stubs/kernel32/bin
cc -shared -fPIC -O2 -o stubs/kernel32/bin/libkernel32.so stubs/kernel32/kernel32.c
