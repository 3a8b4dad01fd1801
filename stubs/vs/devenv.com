#!/bin/sh
# Stand-in for Visual Studio's command-line build: "devenv.com SOLUTION /safemode /rebuild
# DEBUG|RELEASE" compiles the C# sources beside the solution with Mono's mcs into
# ..\Bin\Debug or ..\Bin\Release as <solution name>.dll, strong-named with the .snk key beside
# them. Paths may come with backslashes.
sln=$(printf '%s' "$1" | tr '\\' '/')
case "$2 $3 $4" in
"/safemode /rebuild DEBUG") config=Debug flags="-debug -define:DEBUG" ;;
"/safemode /rebuild RELEASE") config=Release flags=-optimize ;;
*) echo "usage: devenv.com SOLUTION /safemode /rebuild DEBUG|RELEASE" >&2; exit 2 ;;
esac
src=$(dirname "$sln")
name=$(basename "$sln" .sln)
out=$src/../Bin/$config
mkdir -p "$out"
if ! mcs -nologo -target:library $flags -keyfile:"$(ls "$src"/*.snk)" -r:System.Windows.Forms.dll -out:"$out/$name.dll" "$src"/*.cs; then
	echo "devenv.com: building $name ($config) failed" >&2
	exit 1
fi
