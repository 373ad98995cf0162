#!/usr/bin/env bash
# Builds the screen, creates the database if absent and serves UID02166A.aspx on 127.0.0.1:
# nginx (PORT, 8080) in front of fastcgi-mono-server4 (FCGI_PORT, 9000), both on loopback.
# Run again to rebuild and restart; "./start.sh stop" stops both.
set -euo pipefail
cd "$(dirname "$0")"
run="$PWD/.run"; www="$run/www"
PORT="${PORT:-8080}"; FCGI_PORT="${FCGI_PORT:-9000}"

[ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -s stop 2>/dev/null || true
pkill -f "fastcgi-mono-server4.*$www" 2>/dev/null || true
[ "${1:-}" = stop ] && exit 0

need=""
for p in mono-runtime libmono-system-web4.0-cil libmono-sqlite4.0-cil mono-fastcgi-server4 nginx-light sqlite3; do
	dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
[ -z "$need" ] || { apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need; }

dotnet build src -c Release -o "$www/bin" -nologo -v q
cp src/web.config "$www/web.config"
mkdir -p "$www/App_Data" "$run/tmp"
[ -f "$www/App_Data/UID02166A.db" ] || cat stubs/framework.sql src/UID02166A.sql | sqlite3 "$www/App_Data/UID02166A.db"

cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx.log;
events { worker_connections 64; }
http {
	access_log off;
	client_body_temp_path $run/tmp;
	fastcgi_temp_path $run/tmp;
	server {
		listen 127.0.0.1:$PORT;
		location / {
			include /etc/nginx/fastcgi_params;
			fastcgi_param PATH_INFO "";
			fastcgi_param SCRIPT_FILENAME $www\$fastcgi_script_name;
			fastcgi_pass 127.0.0.1:$FCGI_PORT;
		}
	}
}
CONF
nohup fastcgi-mono-server4 /applications=/:"$www" /socket=tcp:127.0.0.1:"$FCGI_PORT" > "$run/fastcgi.log" 2>&1 &
nginx -c "$run/nginx.conf"
echo "Open http://127.0.0.1:$PORT/UID02166A.aspx?ZZLiveBlock=LOCAL"
