#!/usr/bin/env bash
# Builds the program, starts MariaDB with the sample source database and the server stand-in with
# the sample unit, puts the sample settings into the program folder when it has none, and runs
# `mono Mitara.exe` (under Xvfb when there is no display). Stops the services when it ends.
#   MITARA_COLLECT_TIME  HH:MM at which the sample scheme collects (default: two minutes from now)
set -e
cd "$(dirname "$0")"
root=$(pwd)
export MONO_IOMAP=all
export DSCS_PORT=${DSCS_PORT:-8085} DSCS_DATA=${DSCS_DATA:-/tmp/mitara-dscs-data}
bash scripts/setup.sh
dotnet build Mitara.sln
bash scripts/mariadb.sh start
bash stubs/dscs-server/run.sh start
trap 'bash "$root/stubs/dscs-server/run.sh" stop; bash "$root/scripts/mariadb.sh" stop' EXIT
time=${MITARA_COLLECT_TIME:-$(date -d '+2 min' +%H:%M)}
sed -i "s|<SDCDQSFN_CJSJ>[^<]*</SDCDQSFN_CJSJ>|<SDCDQSFN_CJSJ>$time</SDCDQSFN_CJSJ>|" "$DSCS_DATA/units/DEMO01/SDCDQSFN.xml"
echo "sample scheme collects at $time"
app=001_Mitara/bin/Debug/net48
[ -f "$app/Setting/Config.xml" ] || { mkdir -p "$app/Setting"; cp samples/client/Setting/*.xml "$app/Setting/"; }
cd "$app"
if [ -n "$DISPLAY" ]; then mono Mitara.exe; else xvfb-run -a -s "-screen 0 1024x768x24" mono Mitara.exe; fi
