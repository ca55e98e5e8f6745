#!/usr/bin/env bash
# Builds the library into example/bin and serves this site on http://127.0.0.1:8080/
# through Mono's ASP.NET host (fastcgi-mono-server4) behind nginx. Ctrl-C stops both.
set -e
site=$(cd "$(dirname "$0")" && pwd)
port=${PORT:-8080}
fcgi=$((port + 1000))
dotnet build "$site/../src/WebCtrl.csproj" -c Release -o "$site/bin" -nologo -v q
bash "$site/config.sh"
run=$(mktemp -d)
# nginx's workers (not root) keep large request bodies, such as uploads, under $run.
chmod 755 "$run"
sed -e "s#@SITE@#$site#g" -e "s#@RUN@#$run#g" -e "s#@PORT@#$port#g" -e "s#@FCGI@#$fcgi#g" "$site/nginx.conf" > "$run/nginx.conf"
export MONO_IOMAP=all
fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi > "$run/fastcgi.log" 2>&1 &
fcgi_pid=$!
nginx -c "$run/nginx.conf" -p "$run" &
nginx_pid=$!
trap 'kill $fcgi_pid $nginx_pid 2>/dev/null' EXIT INT TERM
echo "WebCtrl example: http://127.0.0.1:$port/Default.aspx (logs in $run)"
wait $fcgi_pid
