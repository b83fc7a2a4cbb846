#!/usr/bin/env bash
# Serves the shop's web service (ShopService.asmx) on 127.0.0.1: nginx in front of fastcgi-mono-server4, with Shop's
# build output in the site's bin. Settings, from the environment: SHOP_HTTP_PORT (8080), SHOP_FASTCGI_PORT (9000) and
# SHOP_CONNECTION (the connection string of the site's web.config; web.config's own when unset).
# Runs until it is stopped (Ctrl-C or SIGTERM), then stops both servers.
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
http_port="${SHOP_HTTP_PORT:-8080}"
fastcgi_port="${SHOP_FASTCGI_PORT:-9000}"
site="$(mktemp -d)"
mkdir -p "$site/bin" "$site/nginx"
cp "$here"/bin/Debug/net48/*.dll "$here/ShopService.asmx" "$site/bin/"
mv "$site/bin/ShopService.asmx" "$site/"
if [ -n "${SHOP_CONNECTION:-}" ]; then
  sed "s|connectionString=\"[^\"]*\"|connectionString=\"$SHOP_CONNECTION\"|" "$here/web.config" > "$site/web.config"
else
  cp "$here/web.config" "$site/"
fi
cat > "$site/nginx/nginx.conf" <<CONF
pid $site/nginx/nginx.pid;
error_log $site/nginx/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $site/nginx;
  fastcgi_temp_path $site/nginx;
  server {
    listen 127.0.0.1:$http_port;
    root $site;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fastcgi_port;
    }
  }
}
CONF

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:"$fastcgi_port" > "$site/nginx/fastcgi.log" 2>&1 &
fastcgi=$!
nginx -p "$site/nginx" -e "$site/nginx/error.log" -c "$site/nginx/nginx.conf" -g "daemon off;" &
web=$!
trap 'kill $fastcgi $web 2>/dev/null; wait; rm -rf "$site"' EXIT
trap 'exit 0' TERM INT
echo "serving http://127.0.0.1:$http_port/ShopService.asmx"
wait
