#!/usr/bin/env bash
# Builds every part and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Security.sln -nologo -v q -clp:ErrorsOnly
runner="$HOME/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
set +e
MONO_IOMAP=all mono "$runner" tests/Security.Tests/bin/Debug/Security.Tests.dll -parallel none | tee /tmp/security-tests.log
rc=${PIPESTATUS[0]}
set -e
summary=$(grep -E "Total: [0-9]+" /tmp/security-tests.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
echo "Tests: $((total - failed)) passed, $((failed + errors)) failed"
exit $rc
