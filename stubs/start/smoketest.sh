#!/usr/bin/env bash
# Runs the library's developer command SmokeTest (006) as the host would: the shared-parameter
# setting written, then RevitHost with the library's manifest. With a product (part class name and
# product id of the test product database tests/data/Products.qpd) it creates, loads and places
# that product's family:
#   stubs/start/smoketest.sh [dFanType FAN-315]
# Environment: BuildRoot (build folder, default: the repository).
set -euo pipefail
cd "$(dirname "$0")/../.."
source stubs/start/common.sh
lib="${out}bin/Welvidor.RevitCommonUtils"
build 006_Welvidor/Welvidor.RevitCommonUtils.csproj Welvidor.RevitCommonUtils/Welvidor.RevitCommonUtils.dll
build stubs/RevitHost/RevitHost.csproj RevitHost/RevitHost.exe

csharp -e "Microsoft.Win32.Registry.SetValue(@\"HKEY_CURRENT_USER\\Software\\Welvidor\\RevitCommonUtils\", \"SharedParameterFile\", \"$lib/SharedParameters.txt\");"

args=()
if [ $# -ge 2 ]; then
  request="${TMPDIR:-/tmp}/smoketest-request.xml"
  cat > "$request" <<XML
<CreateFamily>
  <QPDClass><Name>$1</Name></QPDClass>
  <ProductID>$2</ProductID>
  <QPD><Filename>$PWD/tests/data/Products.qpd</Filename></QPD>
  <DDQ><Filename>$PWD/tests/data/Products.ddq</Filename></DDQ>
  <TemplateFolder>$lib/FamilyTemplates</TemplateFolder>
</CreateFamily>
XML
  args=(--journal "Request=$request")
fi
MONO_IOMAP=all xvfb-run -a mono "${out}bin/RevitHost/RevitHost.exe" "$lib/Welvidor.RevitCommonUtils.addin" "${args[@]}" SmokeTest
