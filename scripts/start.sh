#!/usr/bin/env bash
# Starts a web site under fastcgi-mono-server4 behind nginx, with the SQL Server stand-in, the licence service
# stand-in and an X display, and stops all of them on exit (Ctrl-C).
# Usage: scripts/start.sh [web root]   (default: the web front end, 002_LPWebFrontend/web)
# Ports: WEB_PORT (8080), FCGI_PORT (9001); the stand-ins use the ports that the site's web.config names.
set -euo pipefail
cd "$(dirname "$0")/.."
project=$PWD
root=$(realpath "${1:-002_LPWebFrontend/web}")
WEB_PORT=${WEB_PORT:-8080}
FCGI_PORT=${FCGI_PORT:-9001}
# one site at a time: the stand-ins' ports are fixed by the sites' web.config
exec 9>/tmp/lpweb.lock
flock -w 900 9 || { echo "another site is running" >&2; exit 1; }
run=$(mktemp -d /tmp/lpweb.XXXXXX)
# nginx's workers (nobody, when root starts it) keep large request bodies in their temp folders under it
chmod 755 "$run"
[ -n "${SKIP_BUILD:-}" ] || { bash scripts/install.sh && dotnet build Enterprise.slnx -nologo -v q; } >&2
pids=()
cleanup() { kill "${pids[@]}" 2>/dev/null || true; wait 2>/dev/null || true; rm -rf "$run"; }
trap cleanup EXIT INT TERM
# wait_for PORT: until something listens there
wait_for() { for _ in $(seq 1 150); do (exec 3<>/dev/tcp/127.0.0.1/$1) 2>/dev/null && return 0; sleep 0.2; done; echo "nothing listens on port $1" >&2; return 1; }

dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll 14330 "$run/LPWebFrontend.db" 002_LPWebFrontend/db/LPWebFrontend.sql > "$run/sqlserver.log" 2>&1 &
pids+=($!)
dotnet stubs/LicenceService/bin/Debug/net10.0/LicenceService.dll 14331 > "$run/licenceservice.log" 2>&1 &
pids+=($!)
Xvfb :77 -screen 0 1024x768x24 -nolisten tcp > "$run/xvfb.log" 2>&1 &
pids+=($!)
wait_for 14330
wait_for 14331

mkdir -p "$run"/{client,proxy,fastcgi,uwsgi,scgi}_temp
sed -e "s|@RUN@|$run|g" -e "s|@ROOT@|$root|g" -e "s|@PORT@|$WEB_PORT|g" -e "s|@FCGI@|$FCGI_PORT|g" scripts/nginx.conf > "$run/nginx.conf"
(cd "$root" && DISPLAY=:77 MONO_IOMAP=all exec fastcgi-mono-server4 /applications=/:"$root" /socket=tcp:127.0.0.1:$FCGI_PORT > "$run/fastcgi.log" 2>&1) &
pids+=($!)
nginx -c "$run/nginx.conf" &
pids+=($!)
wait_for "$FCGI_PORT"
wait_for "$WEB_PORT"
echo "Open http://127.0.0.1:$WEB_PORT/ (logs in $run)"
wait
