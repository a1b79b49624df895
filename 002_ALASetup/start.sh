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
    # What the build makes: the database and logs that start-service.sh's runs leave there stay out.
    tar -C 004_AccountLockoutNotifier/bin/Debug --exclude='*.sdf' --exclude='*.log' -cf - . | tar -C "$out/WindowsServiceFiles" -xf -
else
    echo "start.sh: no service build (004_AccountLockoutNotifier/bin/Debug); WindowsServiceFiles/ is empty" >&2
fi
if [ -d 003_LanreVik/src/bin ]; then
    # The site as IIS serves it: its pages, web.config, theme, images and bin/, without the C# sources.
    tar -C 003_LanreVik/src --exclude=./obj --exclude='*.cs' --exclude='*.csproj' -cf - . | tar -C "$out/WebServiceFiles" -xf -
else
    echo "start.sh: no site build (003_LanreVik/src/bin); WebServiceFiles/ is empty" >&2
fi
# The maker's UnZip tool (UnZip.exe and its config) is not rebuilt: plain placeholders, which
# `ALASetup.exe tempSetupFile` copies into its backup folder with the setup.
echo "placeholder for the maker's UnZip tool, which is not rebuilt" > "$out/UnZip.exe"
echo '<?xml version="1.0" encoding="utf-8"?><configuration />' > "$out/UnZip.exe.config"
# The setup copies DirectoryObjectPicker\<32|64>\DirectoryObjectPicker.dll beside itself: the
# object picker's wrapper, which here is ElreVan.dll's DSObjectPicker.
for bits in 32 64; do
    mkdir -p "$out/DirectoryObjectPicker/$bits"
    cp "$out/ElreVan.dll" "$out/DirectoryObjectPicker/$bits/DirectoryObjectPicker.dll"
done
# IIS here is the IIS stand-in (stubs/Microsoft.Web.Administration, its sites in IIS_STANDIN_DIR, by
# default /usr/share/IIS): for this run Mono's registry (HKLM) says so, and that .NET 3.5 is there,
# in the keys Windows keeps (InetStp, NDP\v3.5), so that Agree goes on to its domain check. The keys
# made here are removed when the script ends.
seeded=()
seed() {   # seed KEY VALUE DWORD: makes HKLM\KEY holding VALUE unless KEY exists; keeps the topmost key made
    local top
    top=$(csharp -e "var r = Microsoft.Win32.Registry.LocalMachine; string top = @\"$1\";
        if (r.OpenSubKey(top) == null) {
            while (top.Contains(@\"\\\") && r.OpenSubKey(top.Substring(0, top.LastIndexOf(@\"\\\"))) == null) top = top.Substring(0, top.LastIndexOf(@\"\\\"));
            r.CreateSubKey(@\"$1\").SetValue(\"$2\", $3); print(top); }")
    [ -n "$top" ] && seeded+=("$top")
    return 0
}
unseed() {
    for key in "${seeded[@]}"; do csharp -e "Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(@\"$key\");"; done
    [ -n "${xvfb:-}" ] && kill $xvfb
    return 0
}
trap unseed EXIT
seed 'SOFTWARE\Microsoft\InetStp' MajorVersion 7
seed 'SOFTWARE\Microsoft\NET Framework Setup\NDP\v3.5' Install 1
if [ -z "${DISPLAY:-}" ]; then
    Xvfb :${XVFB_DISPLAY:-77} -screen 0 1024x768x24 -nolisten tcp >/dev/null 2>&1 &
    xvfb=$!
    export DISPLAY=:${XVFB_DISPLAY:-77}
    sleep 1
fi
cd "$out"
MONO_IOMAP=all mono ALASetup.exe "$@"
