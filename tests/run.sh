#!/usr/bin/env bash
# Builds every part and runs the tests under Mono in Xvfb; ends with "xunit: N passed, N failed".
set -uo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$top/CNCImageCarve.sln" -nologo -v q || exit 1
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
work=$(mktemp -d)
cd "$work" || exit 1
export MONO_IOMAP=all XDG_CONFIG_HOME="$work/config"
xvfb-run -a -s "-screen 0 1280x900x24" mono "$runner" "$top/tests/CNCImageCarve.Tests/bin/Debug/CNCImageCarve.Tests.dll" -parallel none | tee "$work/out.txt"
code=${PIPESTATUS[0]}
line=$(grep -Eo "Total: [0-9]+, Errors: [0-9]+, Failed: [0-9]+, Skipped: [0-9]+" "$work/out.txt" | tail -n 1)
if [ -z "$line" ]; then echo "xunit: 0 passed, 1 failed"; exit 1; fi
read -r total errors failed skipped <<< "$(echo "$line" | grep -Eo "[0-9]+" | tr '\n' ' ')"
echo "xunit: $((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$code" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ] && [ "$total" -gt 0 ]
