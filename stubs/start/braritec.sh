#!/usr/bin/env bash
# Starts the Braritec add-in (017) as the host would and imports a Braritec project as a user
# would: the server replacement on a port (statistics), the statistics address and the folder the
# project dialog starts from written to the registry, then RevitHost with the Braritec manifest
# running "Import Braritec project". The dialog is answered under Xvfb with xdotool: Select, the
# zip's name typed into the file dialog, OK (the first level of the document stays chosen); a
# message box that follows is confirmed. At the end, the statistics records the server kept.
#   stubs/start/braritec.sh [PROJECT.zip [DOCUMENT]]
# Without a zip, the sample project 017_WelvidorBraritec/sample is zipped and imported; DOCUMENT is
# a document in the stand-in's XML form (RevitHost --open), else a new project.
# Environment: BuildRoot (build folder, default: the repository), BRARITEC_PORT (default 8097).
set -euo pipefail
cd "$(dirname "$0")/../.."
source stubs/start/common.sh
port="${BRARITEC_PORT:-8097}"
url="http://127.0.0.1:$port"
log="${TMPDIR:-/tmp}/braritec-server.log"

command -v xdotool >/dev/null || { apt-get update -q && DEBIAN_FRONTEND=noninteractive apt-get install -y -q --no-install-recommends xdotool; } >&2
build 017_WelvidorBraritec/Welvidor.Braritec.csproj Welvidor.Braritec/Welvidor.Braritec.dll
build stubs/RevitHost/RevitHost.csproj RevitHost/RevitHost.exe

zip="${1:-}"
if [ -z "$zip" ]; then
  zip="${TMPDIR:-/tmp}/braritec-sample/Braritec sample.zip"
  mkdir -p "$(dirname "$zip")" && rm -f "$zip"
  (cd 017_WelvidorBraritec/sample && python3 -m zipfile -c "$zip" Project.xml Magiqpd.ddq Braritec.qpd)
fi
zip="$(cd "$(dirname "$zip")" && pwd)/$(basename "$zip")"
open=()
[ -n "${2:-}" ] && open=(--open "$2")

start_server "$port" "$log"
trap 'echo "--- statistics kept:"; curl -s "$url/stats/insert" || true; echo; kill $server 2>/dev/null' EXIT

csharp -e "
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Welvidor\\RevitCommonUtils\", \"SharedParameterFile\", \"${out}bin/Welvidor.Braritec/SharedParameters.txt\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_LOCAL_MACHINE\\SOFTWARE\\BelviLix\\PluginStatistics\", \"Test\", \"$url/stats/\");
Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Braritec\\Braritec Revit plugin\\General\\Settings\", \"ProjectFilePath\", \"$(dirname "$zip")/\");"

# The user's part, on the host's display: waits for a window named so, clicks it.
user=$(cat <<'SH'
window() { for _ in $(seq 240); do w=$(xdotool search --name "$1" 2>/dev/null | head -1); [ -n "$w" ] && { echo "$w"; return 0; }; kill -0 $host 2>/dev/null || return 1; sleep 0.25; done; return 1; }
click() { w=$(window "$1") && xdotool mousemove --window "$w" 5 5 click 1; }
mono "$HOST" "$@" & host=$!
click '^Select$' && window '^File name:$' >/dev/null && sleep 1 && xdotool type --delay 20 "$ZIPNAME" && xdotool key Return \
  && window "$ZIPNAME" >/dev/null && click '^OK$' || true
sleep 2
while kill -0 $host 2>/dev/null; do
  if xdotool search --name '^Braritec Revit Plugin' >/dev/null 2>&1; then echo "(message box confirmed)" >&2; click '^OK$' || true; fi
  sleep 1
done
wait $host
SH
)
HOST="${out}bin/RevitHost/RevitHost.exe" ZIPNAME="$(basename "$zip")" MONO_IOMAP=all xvfb-run -a bash -c "$user" braritec \
  "${out}bin/Welvidor.Braritec/Braritec.addin" "${open[@]}" "Import Braritec project"
