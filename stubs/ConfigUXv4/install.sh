#!/bin/sh
# Builds the ConfigUXv4 stand-in in version $2, signed with Esd.snk, and installs it into the
# assembly cache under the prefix $1 (Mono finds it there with MONO_GAC_PREFIX=$1).
# Usage: stubs/ConfigUXv4/install.sh <gac-prefix> <version>
set -e
here="$(cd "$(dirname "$0")" && pwd)"
out="$(mktemp -d)"
echo "[assembly: System.Reflection.AssemblyVersion(\"$2\")]" > "$out/Version.cs"
mcs -nologo -keyfile:"$here/../../Esd.snk" -out:"$out/Intuit.Jalrato.Esd.WinClient.Application.ConfigUXv4.exe" "$here/ConfigUXv4.cs" "$out/Version.cs"
gacutil -i "$out/Intuit.Jalrato.Esd.WinClient.Application.ConfigUXv4.exe" -gacdir "$1/lib" >/dev/null
rm -rf "$out"
