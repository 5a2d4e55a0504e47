#!/usr/bin/env bash
# Builds everything and runs all tests under Mono (on Xvfb when there is no display).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build NAntWizard.Tests.csproj -c Debug -nologo -v q
export MONO_IOMAP=all
run() { mono bin/runner/xunit.console.exe bin/NAntWizard.Tests.dll -parallel none -noshadow -noappdomain "$@"; }
if [ -z "${DISPLAY:-}" ]; then
  out=$(xvfb-run -a -s "-screen 0 1024x768x24" bash -c "$(declare -f run); run $*" 2>&1) || status=$?
else
  out=$(run "$@" 2>&1) || status=$?
fi
echo "$out"
summary=$(echo "$out" | grep -E "Total: [0-9]+" | tail -1)
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
exit "${status:-0}"
