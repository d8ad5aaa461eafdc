#!/bin/sh
# Installs what is missing, builds every project and runs every test under Mono.
# The last line printed is "N passed, N failed"; the exit code is 1 when a test fails.
set -e
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v gcc >/dev/null || ! command -v xdotool >/dev/null; then
    apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mono-complete xvfb gcc xdotool
fi
dotnet build -v q -nologo
export MONO_IOMAP=all
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
mkdir -p .build
rm -f .build/*.xml
for dll in tests/*/bin/Debug/net48/*.Tests.dll; do
    name=$(basename "$dll" .dll)
    # An assembly that has not ended within ten minutes is stopped; without its report it counts as failed.
    xvfb-run -a timeout -k 10 600 mono "$runner" "$dll" -noshadow -xml ".build/$name.xml" || true
done
python3 - <<'PY'
import glob, sys, xml.etree.ElementTree as ET
passed = failed = 0
for f in glob.glob(".build/*.xml"):
    for a in ET.parse(f).getroot().iter("assembly"):
        passed += int(a.get("passed")); failed += int(a.get("failed")) + int(a.get("errors", 0))
expected = len(glob.glob("tests/*/bin/Debug/net48/*.Tests.dll"))
failed += expected - len(glob.glob(".build/*.xml"))
print(f"{passed} passed, {failed} failed")
sys.exit(1 if failed else 0)
PY
