#!/bin/sh
# Builds DraveTo.exe with the stand-ins of stubs/ and starts it on a fresh sample installation
# in $SAMPLE (default /tmp/draveto-sample), with its own assembly cache, under xvfb-run when
# there is no DISPLAY. Arguments go to DraveTo.exe.
set -e
here=$(cd "$(dirname "$0")" && pwd)
sample=${SAMPLE:-/tmp/draveto-sample}
dotnet build "$here/stubs/Stubs.csproj" -nologo -v q
rm -rf "$sample"
"$here/stubs/sample-install.sh" "$sample"
cd "$sample"
export MONO_IOMAP=all MONO_REGISTRY_PATH="$sample/registry" GAC_ROOT="$sample/gac"
exe="$here/stubs/bin/Debug/net48/DraveTo.exe"
if [ -z "$DISPLAY" ]; then
	exec xvfb-run -a -s "-screen 0 1024x768x24" mono "$exe" "$@"
fi
exec mono "$exe" "$@"
