#!/usr/bin/env bash
# Installs the Debian packages the build, the program and the tests need, when missing.
set -e
need=""
for p in mono-complete xvfb mariadb-server p7zip-full curl fonts-wqy-microhei; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  apt-get update -q
  DEBIAN_FRONTEND=noninteractive apt-get install -y -q $need
fi
