#!/usr/bin/env bash
# Starts the lockout notifier service under mono-service from the build output (`bash build.sh` first);
# `bash start-service.sh stop` stops it. Its database is the .sdf beside GalneTro.dll: when missing it
# is created as setup creates it, new QuaberioDBDataContext(path).CreateDatabase(), in an AppDomain
# that reads the service's config, where the SQL CE provider is registered.
set -euo pipefail
bin="$(cd "$(dirname "$0")" && pwd)/004_AccountLockoutNotifier/bin/Debug"
lock=/tmp/ElreVanAccountLockoutNotifier.lock
if [ "${1:-}" = stop ]; then
  kill "$(cat "$lock")"
  exit
fi
sdf="$bin/ElreVanALAD.sdf"
if [ ! -f "$sdf" ]; then
  create="new GalneTro.QuaberioDBDataContext(\\\"$sdf\\\").CreateDatabase();"
  csharp -e "AppDomain.CreateDomain(\"db\", null, new AppDomainSetup { ApplicationBase = \"$bin\",
    ConfigurationFile = \"$bin/AccountLockoutNotifier.exe.config\" }).ExecuteAssembly(AppDomain.CurrentDomain.BaseDirectory + \"csharp.exe\",
    new[] { \"-r:$bin/GalneTro.dll\", \"-r:System.Data.Linq\", \"-e\", \"$create\" });" >/dev/null
fi
cd "$bin"
MONO_IOMAP=all mono-service -l:"$lock" -n:ElreVanAccountLockoutNotifier AccountLockoutNotifier.exe
