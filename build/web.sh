#!/usr/bin/env bash
# Builds the web parts, fills web/bin from the build output, creates the site database
# web/App_Data/site.db (build/site-schema.sql) when it is missing (with the seed's pictures,
# build/site-seed-files), starts the cloud stand-in
# (stubs/CloudServer) unless it runs already, then serves web/ on 127.0.0.1 with the xsp4 stand-in
# stubs/WebHost (Debian's xsp4 4.2 does not start on Mono 6.8), which takes xsp4's options.
#   bash build/web.sh [--no-build] [--no-cloud] [port]    (default port 8080)
# --no-build serves what was built last; --no-cloud leaves the cloud stand-in alone.
set -euo pipefail
cd "$(dirname "$0")/.."
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1 MONO_IOMAP=all
build=1
cloud=1
if [ "${1:-}" = "--no-build" ]; then build=0; shift; fi
if [ "${1:-}" = "--no-cloud" ]; then cloud=0; shift; fi
port="${1:-8080}"
root="$PWD/web"

if [ "$build" = 1 ]; then
    for p in 005_SolteVex/SolteVex.Web.csproj 001_Toolbox/*.csproj 007_SolteVexSiteControl/*.csproj stubs/CloudServer/CloudServer.csproj stubs/WebHost/WebHost.csproj; do
        dotnet build $p -c Release -nologo -v q | grep -aE ' error |rror\(s\)' || true
    done
fi

# attached/: where the editor's upload handler (kindEditor/upload_json.ashx) saves files.
mkdir -p "$root/bin" "$root/App_Data" "$root/Logs" "$root/attached"
for d in 005_SolteVex 001_Toolbox 007_SolteVexSiteControl; do
    cp -u $d/bin/Release/*.dll $d/bin/Release/*.dll.config "$root/bin/" 2>/dev/null || true
done
# The message client looks for its native library (stubs/EccEncry) in the site's root folder and
# loads it by name: both the root and bin/ are on the library path.
cp -u "$root/bin/SolteVex.EccEncry.dll" "$root/"
export LD_LIBRARY_PATH="$root:$root/bin${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"

if [ ! -f "$root/App_Data/site.db" ]; then
    python3 - "$root/App_Data/site.db" build/site-schema.sql build/site-seed.sql <<'PY'
import sqlite3, sys
con = sqlite3.connect(sys.argv[1])
for script in sys.argv[2:]:
    with open(script, encoding="utf-8") as f:
        con.executescript(f.read())
con.commit()
con.close()
PY
    cp -r build/site-seed-files/. "$root/"
fi

# The cloud login/message server stand-in (controller on TCP 3002): the site's login asks it.
if [ "$cloud" = 1 ] && ! (exec 3<>/dev/tcp/127.0.0.1/3002) 2>/dev/null; then
    grep -q login.portal.example /etc/hosts || echo '127.0.0.1 login.portal.example isv.portal.example' >> /etc/hosts
    grep -q c.report.example /etc/hosts || echo '127.0.0.1 c.report.example c.stats.example' >> /etc/hosts
    mono stubs/CloudServer/bin/Release/CloudServer.exe > "$root/Logs/cloudserver.log" 2>&1 &
    sleep 2
fi

exec mono stubs/WebHost/bin/Release/WebHost.exe --address 127.0.0.1 --port "$port" --root "$root"
