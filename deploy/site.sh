#!/usr/bin/env bash
# Starts or stops the site: mono-fastcgi-server4 serving src/ behind nginx, on 127.0.0.1 only.
# Usage: deploy/site.sh start|stop|install   (install: what a fresh machine lacks, Debian's mono, fastcgi server and nginx)
# Settings: SITE_PORT (the site's port, 8080), SITE_FASTCGI_PORT (the port between nginx and mono, 9000).
# nginx's conf, pid, logs and temp files are kept in deploy/run/.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
root=$(cd "$here/.." && pwd)
run="$here/run"
port=${SITE_PORT:-8080}
fastcgi_port=${SITE_FASTCGI_PORT:-9000}

install() {
    if ! command -v mono >/dev/null || ! command -v nginx >/dev/null || ! command -v fastcgi-mono-server4 >/dev/null; then
        apt-get update -q
        DEBIAN_FRONTEND=noninteractive apt-get install -y -q mono-complete mono-fastcgi-server4 nginx-light
    fi
}

start() {
    install
    dotnet build -nologo -v q "$root/src/SiteLicenseServer.csproj"
    mkdir -p "$run/temp"
    cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/error.log;
events
{
    worker_connections 64;
}
http
{
    access_log $run/access.log;
    client_body_temp_path $run/temp/body;
    fastcgi_temp_path $run/temp/fastcgi;
    proxy_temp_path $run/temp/proxy;
    scgi_temp_path $run/temp/scgi;
    uwsgi_temp_path $run/temp/uwsgi;
    server
    {
        listen 127.0.0.1:$port;
        root $root/src;
        location /
        {
            fastcgi_pass 127.0.0.1:$fastcgi_port;
            fastcgi_index Default.aspx;
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
        }
    }
}
CONF
    setsid fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:"$fastcgi_port" \
        > "$run/fastcgi.log" 2>&1 < /dev/null &
    echo $! > "$run/fastcgi.pid"
    nginx -e "$run/error.log" -p "$run" -c "$run/nginx.conf"
    # The first request starts the application and compiles the pages
    for i in $(seq 1 120); do
        if curl -s -o /dev/null -f "http://127.0.0.1:$port/Login.aspx"; then
            echo "site: http://127.0.0.1:$port/"
            return 0
        fi
        sleep 1
    done
    echo "site: no answer on port $port, see $run/" >&2
    return 1
}

stop() {
    if [ -f "$run/nginx.pid" ]; then
        nginx -e "$run/error.log" -p "$run" -c "$run/nginx.conf" -s quit || true
    fi
    if [ -f "$run/fastcgi.pid" ]; then
        kill -- -"$(cat "$run/fastcgi.pid")" 2>/dev/null || kill "$(cat "$run/fastcgi.pid")" 2>/dev/null || true
        rm -f "$run/fastcgi.pid"
    fi
}

case "${1:-}" in
    start) start ;;
    stop) stop ;;
    install) install ;;
    *) echo "usage: $0 start|stop|install" >&2; exit 2 ;;
esac
