#!/usr/bin/env bash
# Builds the program and its tests, then runs the tests under Mono in a virtual display. The
# scanner stand-in is registered in a registry of the run's own, not in the machine's.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/ZenleRen.Tests.csproj -c Release -nologo -v q || exit 1
export MONO_REGISTRY_PATH=$(mktemp -d)
log=$(mktemp)
xvfb-run -a mono tests/bin/Release/net48/runner/xunit.console.exe tests/bin/Release/net48/ZenleRen.Tests.dll -parallel none "$@" | tee "$log"
status=${PIPESTATUS[0]}
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\), Skipped: \([0-9]*\).*/\1 \2 \3 \4/p' "$log" |
  while read total errors failed skipped; do echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed, $skipped skipped"; done
exit "$status"
