#!/usr/bin/env bash
# Starts PELMERIO: MariaDB (the stand-in for the Oracle server, schema and seed loaded when absent),
# the build, mono's fastcgi server and nginx on 127.0.0.1. Prints the login URL.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/.run"
port=${PELMERIO_PORT:-8080}
# the files that the pages write for the outside programs
files=${PELMERIO_FILES:-/var/lib/pelmerio/files}
fcgi=$((port + 1000))

need=""
for p in mono-complete mono-fastcgi-server4 nginx-light mariadb-server; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
command -v dotnet >/dev/null || { echo "start: the dotnet SDK is needed to build"; exit 1; }

mkdir -p "$run/db" "$run/log" "$run/tmp" "$files"

# MariaDB on its own data folder, table names in lower case as Oracle ignores their case
cat > "$run/my.cnf" <<CNF
[mysqld]
datadir=$run/db
socket=$run/mysqld.sock
pid-file=$run/mysqld.pid
port=3306
bind-address=127.0.0.1
user=root
lower_case_table_names=1
character-set-server=utf8mb4
collation-server=utf8mb4_bin
log-error=$run/log/mysqld.log
[client]
socket=$run/mysqld.sock
CNF
db() { mariadb --defaults-file="$run/my.cnf" -uroot "$@"; }
if [ ! -d "$run/db/mysql" ]; then
  mariadb-install-db --defaults-file="$run/my.cnf" --auth-root-authentication-method=socket >/dev/null
fi
if ! db -e "select 1" >/dev/null 2>&1; then
  mariadbd --defaults-file="$run/my.cnf" >/dev/null 2>&1 &
  for i in $(seq 60); do db -e "select 1" >/dev/null 2>&1 && break; sleep 0.5; done
fi
if ! db -e "use pelmerio" >/dev/null 2>&1; then
  db -e "create database pelmerio; create user if not exists 'pelmerio'@'localhost' identified by 'pelmerio';
         create user if not exists 'pelmerio'@'127.0.0.1' identified by 'pelmerio';
         grant all on pelmerio.* to 'pelmerio'@'localhost'; grant all on pelmerio.* to 'pelmerio'@'127.0.0.1';"
  { echo "set sql_mode='ORACLE,EMPTY_STRING_IS_NULL';"; cat "$top/db/schema.sql";
    sed "s|@FILES@|$files|g" "$top/db/seed.sql"; } | db pelmerio
fi
# the folders that mSystemInfo names
db -N pelmerio -e "select ValueString from mSystemInfo" | grep "^$files" | while read -r d; do
  case "$d" in */) mkdir -p "$d" ;; *) mkdir -p "$(dirname "$d")" ;; esac
done
# the template files that the jobs read
[ -d "$top/db/files" ] && cp -rn "$top/db/files/." "$files/"

# build
(cd "$top/src" && dotnet build PELMERIO.csproj -nologo -v q -clp:ErrorsOnly)

# fastcgi + nginx
pkill -f "fastcgi-mono-server4.*$run" 2>/dev/null || true
if [ -f "$run/nginx.pid" ]; then kill "$(cat "$run/nginx.pid")" 2>/dev/null || true; sleep 0.5; fi
export MONO_IOMAP=all
nohup fastcgi-mono-server4 /applications=/:"$top/src" /socket=tcp:127.0.0.1:$fcgi \
  /logfile="$run/log/fastcgi.log" /loglevels=Error >"$run/log/fastcgi.out" 2>&1 &
cat > "$run/nginx.conf" <<CNF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/log/nginx.err;
events { worker_connections 64; }
http {
  access_log off;
  client_body_temp_path $run/tmp;
  fastcgi_temp_path $run/tmp;
  proxy_temp_path $run/tmp;
  uwsgi_temp_path $run/tmp;
  scgi_temp_path $run/tmp;
  types { text/html htm html; image/gif gif; text/css css; application/javascript js; }
  server {
    listen 127.0.0.1:$port;
    charset utf-8;
    root $top/src;
    location ~ \.(htm|html|gif|css|js)$ { }
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_read_timeout 300;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CNF
nginx -c "$run/nginx.conf"
for i in $(seq 120); do
  [ "$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/ASPX/login.aspx")" = 200 ] && break; sleep 1
done
echo "PELMERIO: http://127.0.0.1:$port/ASPX/login.aspx"
