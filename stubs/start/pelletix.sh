#!/bin/bash
# Starts the PelleTix add-in (016) in the host stand-in and runs its command "Cooling beam":
# starts the server replacement (stubs/Servers) on PELLETIX_PORT (default 8416), writes the
# settings the add-in, its library, its updater and the statistics client read (registry, pointed
# at that server; the installed plug-in recorded as version 1.0.0.0), builds what is missing, and
# runs RevitHost.
#   stubs/start/pelletix.sh [RevitHost options, e.g. --point 10,5,0]
# The selector stand-in asks for the beam on standard input; PELLETIX_PICK=PRODUCTID answers for it.
set -e
cd "$(dirname "$0")/../.."
source stubs/start/common.sh
export BuildRoot="$out"
PORT=${PELLETIX_PORT:-8416}
BIN=${out}bin
SERVER=http://127.0.0.1:$PORT

build 016_Welvidor/PelleTix.csproj PelleTix/PelleTix.dll
build stubs/RevitHost/RevitHost.csproj RevitHost/RevitHost.exe

start_server $PORT ${out}pelletix-server.log
trap 'kill $server 2>/dev/null; echo "--- server:"; cat ${out}pelletix-server.log' EXIT

csharp -e "
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings\", \"SelectConfiguratorURL\", \"$SERVER/pelletix/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Quavevel Woods Group\\Quavevel Woods Revit plugin\\General\\Settings\", \"SelectConfiguratorResponseURL\", \"$SERVER/pelletix/api/GetSessionProductXml/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\Software\\Welvidor Oy\\Plugins\\ForRevit\\Quavevel Woods\", \"CurrentGuid\", \"{2F6C1B7E-4A8D-4C39-9E15-7B0D3A6F2C81}\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\Software\\Welvidor Oy\\Plugins\\Updater\", \"UpdateServerURL\", \"$SERVER/updates/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Welvidor\\RevitCommonUtils\", \"SharedParameterFile\", \"$BIN/PelleTix/SharedParameters.txt\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\BelviLix\\PluginStatistics\", \"Live\", \"$SERVER/stats/\");
"

MONO_IOMAP=all xvfb-run -a mono $BIN/RevitHost/RevitHost.exe $BIN/PelleTix/PelleTix.addin "$@" "Cooling beam"
