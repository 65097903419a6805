#!/usr/bin/env bash
# Starts the page UID02603F on http://127.0.0.1:8080/UID02603F.aspx: builds, creates the database from
# db/schema.sql when it is missing, and runs fastcgi-mono-server4 behind nginx until Ctrl-C.
set -e
cd "$(dirname "$0")"
dotnet build Ixlelin.UserPanel.csproj -nologo -v q
mkdir -p web/App_Data
[ -f web/App_Data/ixlelin.db ] || sqlite3 web/App_Data/ixlelin.db < db/schema.sql
run=$(mktemp -d)
cat > "$run/nginx.conf" <<CONF
pid $run/nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:8080;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME $PWD/web\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:9000;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$PWD/web" /socket=tcp:127.0.0.1:9000 &
trap 'kill $! 2>/dev/null' EXIT
nginx -c "$run/nginx.conf" -g 'daemon off;'
