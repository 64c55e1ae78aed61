#!/bin/bash
# Builds the stand-ins and the solution, then runs the tests under Mono on a virtual display.
set -e
cd "$(dirname "$0")/.."
make -C stubs
if [ -z "$DISPLAY" ]; then
  exec xvfb-run -a -s "-screen 0 1024x768x24" bash "$0" "$@"
fi
export LD_LIBRARY_PATH="$PWD/stubs/build${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="${MONO_REGISTRY_PATH:-$(mktemp -d)}"
dotnet test tests/WexInstaller.Tests/WexInstaller.Tests.csproj "$@"
