#!/bin/bash
# Starts the site on http://127.0.0.1:${PORT:-8080}/ : fastcgi-mono-server4 serves the site (web/)
# and the GeoEnviron stand-in service (stubs/GeoEnviron/), nginx listens in front.
#   ./run.sh          build, make the database when missing, start
#   ./run.sh stop     stop both servers
# NOBUILD=1 skips the build (the tests start a copy of the site this way).
set -e
cd "$(dirname "$0")"
ROOT=$(pwd)
PORT=${PORT:-8080}
FCGI_PORT=${FCGI_PORT:-$((PORT + 1))}
RUN=$ROOT/.run
export MONO_IOMAP=all

stop() {
    [ -f "$RUN/nginx.pid" ] && kill "$(cat "$RUN/nginx.pid")" 2>/dev/null || true
    [ -f "$RUN/fastcgi.pid" ] && kill "$(cat "$RUN/fastcgi.pid")" 2>/dev/null || true
    rm -f "$RUN/nginx.pid" "$RUN/fastcgi.pid"
}
if [ "$1" = "stop" ]; then stop; exit 0; fi
stop

[ -n "$NOBUILD" ] || dotnet build Rottebekaempelse.csproj -nologo -v q
mkdir -p web/App_Data web/Config stubs/GeoEnviron/bin "$RUN/tmp"
if [ ! -f web/App_Data/geoenviron.db ]; then
    cat db/schema.sql db/seed.sql | sqlite3 web/App_Data/geoenviron.db
fi
cp web/bin/* stubs/GeoEnviron/bin/

fastcgi-mono-server4 /applications=/:"$ROOT/web/",/GeoEnviron:"$ROOT/stubs/GeoEnviron/" \
    /socket=tcp:127.0.0.1:$FCGI_PORT > "$RUN/fastcgi.log" 2>&1 &
echo $! > "$RUN/fastcgi.pid"

cat > "$RUN/nginx.conf" <<CONF
daemon on;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 64; }
http {
    access_log off;
    client_body_temp_path $RUN/tmp;
    fastcgi_temp_path $RUN/tmp;
    proxy_temp_path $RUN/tmp;
    uwsgi_temp_path $RUN/tmp;
    scgi_temp_path $RUN/tmp;
    include /etc/nginx/mime.types;
    server {
        listen 127.0.0.1:$PORT;
        root $ROOT/web;
        location = / { return 302 /Default.aspx; }
        location / {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
CONF
nginx -c "$RUN/nginx.conf" -p "$RUN"
echo "Started: http://127.0.0.1:$PORT/Default.aspx  (stop with ./run.sh stop)"
