#!/usr/bin/env bash
# Starts the Solribex add-in (008) as the host would: the server replacement on a port (its
# "exselect" route plays ExSelect and serves the unit's model database), the add-in's registry
# settings and the statistics address pointed at it, then RevitHost with the Solribex manifest on
# a project holding duct types (SOLRIBEX_PROJECT, default 008_WelvidorSolribex/example/DuctProject.xml
# in the stand-in's document form; empty for a new project). At the end, the requests the server answered. Arguments go to
# RevitHost. Without arguments it runs "Add unit from local file" on the add-in's example export
# (008_WelvidorSolribex/example/SRX-08-R.xml), placing the unit at the origin:
#   stubs/start/solribex.sh
#   stubs/start/solribex.sh --point 0,0,0 "Add unit using ExSelect plugin"
# When xdotool is installed (Debian package xdotool), it answers the file dialog with SOLRIBEX_FILE
# (default: that example) and presses OK on message boxes; the other dialogs wait for a user.
# Environment: BuildRoot (build folder, default: the repository), SOLRIBEX_PORT (default 8008).
set -euo pipefail
cd "$(dirname "$0")/../.."
source stubs/start/common.sh
export BuildRoot="$out"
port="${SOLRIBEX_PORT:-8008}"
url="http://127.0.0.1:$port/"
tmp="${TMPDIR:-/tmp}"
log="$tmp/solribex-server.log"

build 008_WelvidorSolribex/Welvidor.Solribex.csproj Welvidor.Solribex/Welvidor.Solribex.dll
build stubs/RevitHost/RevitHost.csproj RevitHost/RevitHost.exe

start_server "$port" "$log"
trap 'kill $server 2>/dev/null; echo "--- server:"; cat "$log"' EXIT

csharp -e "
var key = @\"HKEY_LOCAL_MACHINE\\SOFTWARE\\Solribex\\ExSelect\\Any Version\\General\";
Microsoft.Win32.Registry.SetValue(key, \"ServerRootURL\", \"$url\");
Microsoft.Win32.Registry.SetValue(key, \"StartPage\", \"exselect/start\");
Microsoft.Win32.Registry.SetValue(key, \"TempFolder\", \"exselect/tmp/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\BelviLix\\PluginStatistics\", \"Furesoe\", \"${url}stats/\");"

file="${SOLRIBEX_FILE:-$tmp/solribex-SRX-08-R.xml}"
[ -n "${SOLRIBEX_FILE:-}" ] || sed "s|@SERVER@|$url|" 008_WelvidorSolribex/example/SRX-08-R.xml > "$file"
[ $# -gt 0 ] || set -- --point 0,0,0 "Add unit from local file"

# The user at the dialogs: types the file's path into the file dialog and presses Enter; presses
# Enter on each message box (its OK).
answer() {
  command -v xdotool > /dev/null || return 0
  local opened=""
  for _ in $(seq 600); do
    sleep 0.3
    window=$(xdotool search --name '^Open$' 2>/dev/null | head -1) || true
    if [ -n "$window" ] && [ -z "$opened" ]; then
      opened=1; sleep 0.5
      xdotool windowfocus "$window" type --delay 20 "$file"
      xdotool key --window "$window" Return
    fi
    for box in $(xdotool search --name '^Solribex Revit Plugin$' 2>/dev/null); do
      xdotool windowfocus "$box" key Return 2>/dev/null || true
    done
  done
}

project="${SOLRIBEX_PROJECT-008_WelvidorSolribex/example/DuctProject.xml}"
[ -z "$project" ] || set -- --open "$project" "$@"
MONO_IOMAP=all xvfb-run -a bash -c "$(declare -f answer); file='$file'; answer & user=\$!; mono '${out}bin/RevitHost/RevitHost.exe' '${out}bin/Welvidor.Solribex/Solribex.addin' $(printf '%q ' "$@"); rc=\$?; kill \$user; exit \$rc"
