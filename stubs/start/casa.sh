#!/usr/bin/env bash
# Starts the Casa add-in (003) as the host would: the server replacement on a port, the add-in's
# registry settings pointed at it, then RevitHost with the Casa manifest; at the end, the requests
# the server answered. Arguments go to RevitHost, e.g.  stubs/start/casa.sh "Add Casa unit"
# Environment: BuildRoot (build folder, default: the repository), CASA_PORT (default 8093).
set -euo pipefail
cd "$(dirname "$0")/../.."
source stubs/start/common.sh
port="${CASA_PORT:-8093}"
url="http://127.0.0.1:$port"
log="${TMPDIR:-/tmp}/casa-server.log"

build 003_Welvidor/Casa.csproj Casa/Casa.dll
build stubs/RevitHost/RevitHost.csproj RevitHost/RevitHost.exe

start_server "$port" "$log"
trap 'kill $server 2>/dev/null; echo "--- server:"; cat "$log"' EXIT

csharp -e "
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Welvidor\\RevitCommonUtils\", \"SharedParameterFile\", \"${out}bin/Casa/SharedParameters.txt\");
var key = @\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\Casa Revit Plugin\\General\\Settings\";
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorUrl\", \"$url/casa/\");
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorResponseUrl\", \"$url/casa/resp/\");
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorDatabaseUrl\", \"$url/casa/db/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\BelviLix\\PluginStatistics\", \"Prod\", \"$url/stats/\");"

MONO_IOMAP=all xvfb-run -a mono "${out}bin/RevitHost/RevitHost.exe" "${out}bin/Casa/Casa.addin" "$@"
