#!/usr/bin/env bash
# Starts (start) or stops (stop) the collection-server stand-in on 127.0.0.1.
#   DSCS_PORT  its port (8085)
#   DSCS_DATA  its data folder (/tmp/mitara-dscs-data), filled from samples/server when missing
# Build it first: dotnet build stubs/dscs-server/DscsServer.csproj
set -e
here=$(cd "$(dirname "$0")" && pwd)
port=${DSCS_PORT:-8085}
data=${DSCS_DATA:-/tmp/mitara-dscs-data}
case "$1" in
start)
  [ -d "$data" ] || cp -r "$here/../../samples/server" "$data"
  mono "$here/site/bin/DscsServer.exe" "$port" "$data" >"$data/server.log" 2>&1 &
  echo $! >"$data/server.pid"
  for i in $(seq 1 60); do
    curl -s -o /dev/null "http://127.0.0.1:$port/WebServers/DSCSClientDataDeal.asmx?wsdl" && break
    sleep 1
  done
  ;;
stop)
  [ -f "$data/server.pid" ] && kill "$(cat "$data/server.pid")" 2>/dev/null && rm -f "$data/server.pid" || true
  ;;
esac
