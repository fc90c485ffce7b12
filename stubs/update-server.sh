#!/usr/bin/env bash
# Stand-in for the vendor's update server: nginx serving FOLDER on 127.0.0.1:PORT, in the foreground
# until it is stopped. The updater reaches it as its HTTP proxy (http_proxy=http://127.0.0.1:PORT), and
# nginx answers the absolute URL by its path.
# Usage: update-server.sh FOLDER PORT
set -eu
folder=$(cd "$1" && pwd)
prefix=$(mktemp -d)
cat > "$prefix/nginx.conf" <<CONF
daemon off;
master_process off;
pid $prefix/nginx.pid;
events {}
http {
    access_log off;
    server {
        listen 127.0.0.1:$2;
        root $folder;
    }
}
CONF
exec nginx -p "$prefix" -e stderr -c "$prefix/nginx.conf"
