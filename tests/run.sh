#!/usr/bin/env bash
# Builds the solution, starts the test database (tests/db.sh) and runs every test under Mono
# (under Xvfb when there is no display).
# Ends with the line "N passed, N failed"; exits non-zero when the build or a test fails.
set -uo pipefail
cd "$(dirname "$0")/.."
dotnet build Studio.sln -nologo -v q -clp:ErrorsOnly || exit 1
bash tests/db.sh || exit 1

export MONO_IOMAP=all
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
x=""; [ -z "${DISPLAY:-}" ] && x="xvfb-run -a"
log=$(mktemp)
$x mono "$runner" tests/bin/Debug/Studio.Tests.dll -noshadow -parallel none 2>&1 | tee "$log"
summary=$(grep -Eo 'Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+' "$log" | tail -n 1)
rm -f "$log"
read -r total errors failed skipped <<< "$(echo "$summary" | grep -Eo '[0-9]+' | tr '\n' ' ')"
if [ -z "${total:-}" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
[ "$((errors + failed))" -eq 0 ] && [ "$total" -gt 0 ]
