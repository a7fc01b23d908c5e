#!/usr/bin/env bash
# Installs what is missing, starts the services the tests need on loopback, builds everything,
# runs all tests, and stops what it started.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash scripts/setup.sh
export DSCS_PORT=${DSCS_PORT:-8085} DSCS_DATA=${DSCS_DATA:-/tmp/mitara-dscs-data}
bash scripts/mariadb.sh start
trap 'bash stubs/dscs-server/run.sh stop; rm -rf "$DSCS_DATA"; bash scripts/mariadb.sh stop' EXIT
dotnet build Mitara.sln
bash stubs/dscs-server/run.sh stop
rm -rf "$DSCS_DATA"
bash stubs/dscs-server/run.sh start
if [ -z "$DISPLAY" ]; then
  Xvfb :97 -screen 0 1024x768x24 >/dev/null 2>&1 &
  xvfb=$!
  trap 'kill $xvfb; bash stubs/dscs-server/run.sh stop; rm -rf "$DSCS_DATA"; bash scripts/mariadb.sh stop' EXIT
  export DISPLAY=:97
fi
dotnet test Mitara.sln --no-build
