#!/usr/bin/env bash
# Serves the admin site (003_LanreVik/src) on http://127.0.0.1:$SITE_PORT/ (default 8080):
# fastcgi-mono-server4 on 127.0.0.1:$SITE_PORT+1 behind nginx, their configs, logs and pids in
# $SITE_RUN_DIR (default /tmp/lanrevik-site). Builds first when the output is missing and starts
# the notifier service (../start-service.sh) when it is not running.
# `bash start-site.sh stop` stops nginx, the FastCGI server and the service if this script started it.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
root="$(dirname "$here")"
port="${SITE_PORT:-8080}"
run="${SITE_RUN_DIR:-/tmp/lanrevik-site}"
lock=/tmp/ElreVanAccountLockoutNotifier.lock
export MONO_IOMAP=all
alive() { [ -f "$1" ] && kill -0 "$(cat "$1")" 2>/dev/null; }

if [ "${1:-}" = stop ]; then
  alive "$run/nginx.pid" && kill "$(cat "$run/nginx.pid")"
  alive "$run/fastcgi.pid" && kill "$(cat "$run/fastcgi.pid")"
  if [ -f "$run/service-started" ]; then
    alive "$lock" && bash "$root/start-service.sh" stop
    rm -f "$run/service-started"
  fi
  exit 0
fi

if [ ! -f "$here/src/bin/LanreVik.dll" ] || [ ! -f "$root/004_AccountLockoutNotifier/bin/Debug/AccountLockoutNotifier.exe" ]; then
  dotnet build "$root/Security.sln" -nologo -v q -clp:ErrorsOnly
fi
mkdir -p "$run/tmp"
if ! alive "$lock"; then
  bash "$root/start-service.sh"
  touch "$run/service-started"
fi
for i in $(seq 60); do (echo >/dev/tcp/127.0.0.1/8090) 2>/dev/null && break; sleep 0.5; done

cat >"$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log $run/nginx-error.log;
$([ "$(id -u)" = 0 ] && echo "user root;")
worker_processes 1;
events { worker_connections 64; }
http {
  include /etc/nginx/mime.types;
  access_log $run/nginx-access.log;
  client_body_temp_path $run/tmp/body;
  proxy_temp_path $run/tmp/proxy;
  fastcgi_temp_path $run/tmp/fastcgi;
  uwsgi_temp_path $run/tmp/uwsgi;
  scgi_temp_path $run/tmp/scgi;
  server {
    listen 127.0.0.1:$port;
    root $here/src;
    index login.aspx;
    location / {
      include /etc/nginx/fastcgi.conf;
      fastcgi_param PATH_INFO "";
      fastcgi_index login.aspx;
      fastcgi_pass 127.0.0.1:$((port + 1));
    }
  }
}
CONF

if ! alive "$run/fastcgi.pid"; then
  nohup fastcgi-mono-server4 /applications=/:"$here/src" /socket=tcp:127.0.0.1:$((port + 1)) \
    /logfile="$run/fastcgi.log" >"$run/fastcgi.out" 2>&1 &
  echo $! >"$run/fastcgi.pid"
fi
alive "$run/nginx.pid" || nginx -c "$run/nginx.conf" -p "$run"
url="http://127.0.0.1:$port/login.aspx"
for i in $(seq 120); do
  [ "$(curl -s -o /dev/null -w '%{http_code}' "$url")" = 200 ] && break
  sleep 1
done
echo "Sign in at $url"
