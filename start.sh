#!/usr/bin/env bash
# Starts FastPower against the simulated analyzer on 127.0.0.1:5025 (xvfb-run ./start.sh without a display).
set -euo pipefail
cd "$(dirname "$0")"
./build.sh
mono stubs/SimulatedAnalyzer/bin/Debug/net48/SimulatedAnalyzer.exe 5025 &
analyzer=$!
trap 'kill $analyzer' EXIT
LD_PRELOAD="$PWD/stubs/kernel32/bin/libkernel32.so" mono src/bin/Debug/net48/FastPower.exe
