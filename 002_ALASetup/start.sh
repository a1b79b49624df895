#!/usr/bin/env bash
# Starts the setup as it ships: ALASetup.exe beside the service's build output (WindowsServiceFiles/),
# the site's files (WebServiceFiles/) and the object picker's library, laid out in SETUP_DIR
# (default /tmp/ALASetup) from the build outputs that exist. Runs under Mono with MONO_IOMAP=all,
# on Xvfb when no display is set. Build first (bash build.sh).
set -euo pipefail
cd "$(dirname "$0")/.."
out=${SETUP_DIR:-/tmp/ALASetup}
rm -rf "$out"
mkdir -p "$out/WindowsServiceFiles" "$out/WebServiceFiles"
cp -r 002_ALASetup/bin/Debug/. "$out/"
if [ -d 004_AccountLockoutNotifier/bin/Debug ]; then
    cp -r 004_AccountLockoutNotifier/bin/Debug/. "$out/WindowsServiceFiles/"
else
    echo "start.sh: no service build (004_AccountLockoutNotifier/bin/Debug); WindowsServiceFiles/ is empty" >&2
fi
if [ -d 003_LanreVik/bin ]; then
    tar -C 003_LanreVik --exclude=./obj --exclude=./src --exclude='*.csproj' -cf - . | tar -C "$out/WebServiceFiles" -xf -
else
    echo "start.sh: no site build (003_LanreVik/bin); WebServiceFiles/ is empty" >&2
fi
# The setup copies DirectoryObjectPicker\<32|64>\DirectoryObjectPicker.dll beside itself: the
# object picker's wrapper, which here is ElreVan.dll's DSObjectPicker.
for bits in 32 64; do
    mkdir -p "$out/DirectoryObjectPicker/$bits"
    cp "$out/ElreVan.dll" "$out/DirectoryObjectPicker/$bits/DirectoryObjectPicker.dll"
done
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :${XVFB_DISPLAY:-77} -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
    xvfb=$!
    trap 'kill $xvfb' EXIT
    export DISPLAY=:${XVFB_DISPLAY:-77}
    sleep 1
fi
cd "$out"
MONO_IOMAP=all mono ALASetup.exe "$@"
