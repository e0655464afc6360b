#!/usr/bin/env bash
# Builds the whole solution and runs the tests under Mono; ends with "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1 MONO_IOMAP=all
dotnet build SolteVex.sln -c Release -nologo -v q 2>&1 | tee ${TMPDIR:-/tmp}/solutebuild.log | grep -aE ' error |Build succeeded|Time Elapsed' || true
if ! grep -aq 'Build succeeded' ${TMPDIR:-/tmp}/solutebuild.log; then
    echo "build failed"
    echo "0 passed, 1 failed"
    exit 1
fi
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
xvfb-run -a mono "$runner" tests/bin/Release/SolteVex.Tests.dll -noshadow -parallel none 2>&1 | tee ${TMPDIR:-/tmp}/solutetest.log
summary=$(grep -aE 'Total: [0-9]+' ${TMPDIR:-/tmp}/solutetest.log | tail -1)
total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$summary")
failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$summary")
errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$summary")
skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$summary")
if [ -z "$summary" ]; then total=0; failed=1; errors=0; skipped=0; fi
passed=$((total - failed - skipped))
failed=$((failed + errors))
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
