#!/bin/bash
# Builds the stand-ins and the solution, then runs the tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")/.."
make -C stubs
if [ -z "$DISPLAY" ]; then
  Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
  XVFB_PID=$!
  trap 'kill $XVFB_PID 2>/dev/null || true' EXIT
  export DISPLAY=:99
  sleep 1
fi
export LD_LIBRARY_PATH="$PWD/stubs/build${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$(mktemp -d)}"
dotnet test tests/WexInstaller.Tests/WexInstaller.Tests.csproj "$@"
