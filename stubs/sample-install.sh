#!/bin/sh
# Stand-in for the suite's installer: lays out a small sample installation under the folder
# given ($1), with Mono's LocalMachine registry in $1/registry (point MONO_REGISTRY_PATH there).
# Version 1.6.1.8 predates the structure change; 3.0.0.0 is under InstalledVersions, with
# Demo.Grid built from source.
set -e
mkdir -p "$1"
root=$(cd "$1" && pwd)
stubs=$(cd "$(dirname "$0")" && pwd)
suite=$root/Suite
new=$suite/3.0.0.0
rm -rf "$root/registry"
mkdir -p "$root/Public" "$suite/PreCompiledAssemblies/1.6.1.8" "$new/PreCompiledAssemblies/3.0.0.0/1.0" \
	"$new/PreCompiledAssemblies/3.0.0.0/1.1" "$new/Shared/Bin" "$new/Grid/Bin" "$new/Grid/Src"

# key PATH [NAME TYPE VALUE]...: writes one registry key with its values
key() {
	dir="$root/registry/LocalMachine/$(printf '%s' "$1" | tr 'A-Z\\' 'a-z/')"
	mkdir -p "$dir"
	shift
	{
		echo '<values>'
		while [ $# -gt 0 ]; do
			echo "<value name=\"$1\" type=\"$2\">$3</value>"
			shift 3
		done
		echo '</values>'
	} > "$dir/values.xml"
}

# products PATH HELPER_OF_GRID: the Shared and Grid products of one version
products() {
	key "$1\\Shared\\Components" HelperAssemblies int 1
	key "$1\\Shared\\Components\\Timer\\Assemblies" Demo.Shared.dll string ""
	key "$1\\Grid\\Components" HelperAssemblies int "$2"
	key "$1\\Grid\\Components\\Grid\\Assemblies" Demo.Grid.dll string ""
}

S='SOFTWARE\Syncfusion\Essential Suite'
key "$S" InstallDir string "$suite" version string 1.6.1.8 PublicAssemblies string "$root/Public"
products "$S" 1
key "$S\\InstalledVersions\\3.0.0.0" "" string "$new"
products "$S\\InstalledVersions\\3.0.0.0" 0
key 'SOFTWARE\Microsoft\.NetFramework' sdkInstallRoot string "$stubs/sdk/"
key 'SOFTWARE\Microsoft\VisualStudio\7.0\Setup\VS' EnvironmentPath string "$stubs/vs/devenv.exe"
key 'SOFTWARE\Microsoft\VisualStudio\7.1\Setup\VS' EnvironmentPath string "$stubs/vs/devenv.exe"

# The Grid product's sources, its solution and project in the VS .NET 2003 format.
src=$new/Grid/Src
cat > "$src/Grid.cs" <<'CS'
using System.ComponentModel;
using System.Windows.Forms;

namespace Demo.Grid
{
	public class GridControl : Control {}
	public class GridDataSource : Component {}
	[ToolboxItem(false)] public class GridHiddenHelper : Component {}
	public abstract class GridBase : Component {}
	public class GridDialog : Form {}
}
CS
echo '[assembly: System.Reflection.AssemblyVersion("3.0.0.0")]' > "$src/AssemblyInfo.cs"
cat > "$src/Demo.Grid.sln" <<'SLN'
Microsoft Visual Studio Solution File, Format Version 8.00
Project("{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}") = "Demo.Grid", "Demo.Grid.csproj", "{6A3F4B2C-1D2E-4F50-9A8B-7C6D5E4F3A21}"
EndProject
SLN
cat > "$src/Demo.Grid.csproj" <<'PROJ'
<VisualStudioProject>
    <CSHARP
        ProjectType = "Local"
        ProductVersion = "7.10.3077"
        SchemaVersion = "2.0"
    >
        <Build>
            <Settings AssemblyName = "Demo.Grid" OutputType = "Library" />
        </Build>
        <Files>
            <Include>
                <File RelPath = "AssemblyInfo.cs" BuildAction = "Compile" />
                <File RelPath = "Grid.cs" BuildAction = "Compile" />
            </Include>
        </Files>
    </CSHARP>
</VisualStudioProject>
PROJ
sn -q -k "$src/Demo.snk" > /dev/null

# compile OUT VERSION SOURCES...: a strong-named component assembly of that version
compile() {
	out=$1 ver=$2
	shift 2
	echo "[assembly: System.Reflection.AssemblyVersion(\"$ver\")]" > "$root/version.cs"
	mcs -nologo -target:library -keyfile:"$src/Demo.snk" -r:System.Windows.Forms.dll -out:"$out" "$root/version.cs" "$@"
	rm "$root/version.cs"
}
echo 'namespace Demo.Shared { public class SharedTimer : System.ComponentModel.Component {} }' > "$root/Shared.cs"
for dir in "$suite/PreCompiledAssemblies/1.6.1.8:1.6.1.8" "$new/PreCompiledAssemblies/3.0.0.0/1.0:3.0.0.0" \
		"$new/PreCompiledAssemblies/3.0.0.0/1.1:3.0.0.0"; do
	compile "${dir%:*}/Demo.Shared.dll" "${dir##*:}" "$root/Shared.cs"
	compile "${dir%:*}/Demo.Grid.dll" "${dir##*:}" "$src/Grid.cs"
done
rm "$root/Shared.cs"
