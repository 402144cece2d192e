#!/usr/bin/env bash
# Serves the password-reset site (src/, built into src/bin) on 127.0.0.1:PORT, default 8080, until
# stopped. Debian's xsp4 fails to start on Mono 6.8 (it needs TLS classes that Mono.Security no
# longer has), so Mono's ASP.NET FastCGI server runs the site behind nginx, on PORT + 1 inside.
# The accounts come from the store named by ACCOUNT_STORE.
set -eu
port=${1:-8080}
site=$(cd "$(dirname "$0")/src" && pwd)
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 143' TERM INT
cat > "$run/nginx.conf" <<EOF
daemon off;
pid nginx.pid;
error_log stderr;
events {}
http {
    access_log off;
    client_body_temp_path body;
    fastcgi_temp_path fastcgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$((port + 1));
        }
    }
}
EOF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$((port + 1)) &
nginx -p "$run" -c "$run/nginx.conf" &
wait
