#!/usr/bin/env bash
# Builds every project and runs the xunit tests under Mono (with Xvfb when no display is set).
# Prints "N passed, F failed"; exits non-zero when a build or a test fails.
set -u
cd "$(dirname "$0")/.."
dotnet build Telepresence.slnx -nologo -v q 2>&1 | grep -E "error|Warn|rror\(s\)" | grep -v "warning" ; [ "${PIPESTATUS[0]}" -eq 0 ] || { echo "build failed"; echo "0 passed, 1 failed"; exit 1; }
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 & xvfb=$!
  export DISPLAY=:97; sleep 1
fi
export MONO_IOMAP=all
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
out=$(mktemp)
mono "$runner" tests/Telepresence.Tests/bin/Debug/net48/Telepresence.Tests.exe -noshadow -noappdomain -parallel none "$@" | tee "$out"
rc=${PIPESTATUS[0]}
[ -n "${xvfb:-}" ] && kill $xvfb
sed -n 's/.*Total: \([0-9]*\), Errors: \([0-9]*\), Failed: \([0-9]*\).*/\1 \2 \3/p' "$out" | tail -1 | { read t e f; echo "$((t-f)) passed, $((f+e)) failed"; }
[ -s "$out" ] || rc=1
exit $rc
