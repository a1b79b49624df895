#!/usr/bin/env bash
# Builds every part and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v q -clp:ErrorsOnly
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# The setup's tests open its wizard: they need an X display, Xvfb when none is set.
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :79 -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
    xvfb=$!
    trap 'kill $xvfb 2>/dev/null || true' EXIT
    export DISPLAY=:79
    sleep 1
fi
log=$(mktemp)
set +e
MONO_IOMAP=all mono "$runner" tests/Security.Tests/bin/Debug/Security.Tests.dll -parallel none | tee "$log"
rc=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" "$log" | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
echo "Tests: $((total - failed)) passed, $((failed + errors)) failed"
exit $rc
