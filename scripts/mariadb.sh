#!/usr/bin/env bash
# Starts (start) or stops (stop) a MariaDB server of the project's own on 127.0.0.1:3306,
# with the database mitara_src and the user mitara/mitara, loaded from samples/source.sql.
set -e
here=$(cd "$(dirname "$0")/.." && pwd)
dir=${MITARA_DB_DIR:-/tmp/mitara-mariadb}
sock="$dir/mysqld.sock"
case "$1" in
start)
  if [ ! -d "$dir/data/mysql" ]; then
    mkdir -p "$dir/data"
    mariadb-install-db --no-defaults --datadir="$dir/data" --user=root --skip-test-db >"$dir/install.log" 2>&1
  fi
  mariadbd --no-defaults --datadir="$dir/data" --socket="$sock" --pid-file="$dir/mysqld.pid" \
    --port=3306 --bind-address=127.0.0.1 --user=root --skip-name-resolve >"$dir/server.log" 2>&1 &
  for i in $(seq 1 60); do
    mariadb --socket="$sock" -uroot -e "select 1" >/dev/null 2>&1 && break
    sleep 1
  done
  mariadb --socket="$sock" -uroot <<SQL
CREATE DATABASE IF NOT EXISTS mitara_src DEFAULT CHARACTER SET utf8mb4;
CREATE USER IF NOT EXISTS 'mitara'@'%' IDENTIFIED BY 'mitara';
GRANT ALL ON mitara_src.* TO 'mitara'@'%';
SQL
  mariadb --socket="$sock" -uroot mitara_src < "$here/samples/source.sql"
  ;;
stop)
  [ -f "$dir/mysqld.pid" ] && kill "$(cat "$dir/mysqld.pid")" 2>/dev/null || true
  for i in $(seq 1 30); do [ -f "$dir/mysqld.pid" ] || break; sleep 1; done
  ;;
esac
