#!/usr/bin/env bash
# Starts the ProSelect beam add-in (004) as the host would: the server replacement on a port, the
# add-in's registry settings pointed at it, then RevitHost with the ProSelect manifest; at the end,
# the statistics records the server kept and the requests it answered. Arguments go to RevitHost:
#   stubs/start/proselect.sh --point 0,0,0 --point 10,0,0 "Add beam"
# The selector stand-in (CAD_Connection_UI_x64.exe) lists the beams and reads the choice typed
# on standard input (e.g. "PSB-1200 PSB-2400", "PSB-1200*2 devices"), or PROSELECT_CHOICE.
# Environment: BuildRoot (build folder, default: the repository), PROSELECT_PORT (default 8094).
set -euo pipefail
cd "$(dirname "$0")/../.."
source stubs/start/common.sh
port="${PROSELECT_PORT:-8094}"
url="http://127.0.0.1:$port"
log="${TMPDIR:-/tmp}/proselect-server.log"

build 004_Zenrilix/ProSelect.csproj ProSelect/ProSelect.dll
build stubs/RevitHost/RevitHost.csproj RevitHost/RevitHost.exe

start_server "$port" "$log"
trap 'echo "--- statistics kept:"; curl -s "$url/stats/insert"; echo; kill $server 2>/dev/null; echo "--- server:"; cat "$log"' EXIT

csharp -e "
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Welvidor\\RevitCommonUtils\", \"SharedParameterFile\", \"${out}bin/ProSelect/SharedParameters.txt\");
var key = @\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Zenrilix\\ProSelect\\General\\Settings\";
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorWebServiceServer\", \"127.0.0.1:$port\");
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorWebServicePath\", \"/proselect/XMLConnection.asmx/GetVersionString\");
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorUrl\", \"$url/proselect/select\");
Microsoft.Win32.Registry.SetValue(key, \"ConfiguratorResponseUrl\", \"$url/proselect/out/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\BelviLix\\PluginStatistics\", \"Production\", \"$url/stats/\");"

MONO_IOMAP=all xvfb-run -a mono "${out}bin/RevitHost/RevitHost.exe" "${out}bin/ProSelect/ProSelect.addin" "$@"
