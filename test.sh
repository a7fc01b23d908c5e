#!/usr/bin/env bash
# Installs what is missing, starts the services the tests need on loopback, builds everything,
# runs all tests, and stops what it started.
set -e
cd "$(dirname "$0")"
export MONO_IOMAP=all
bash scripts/setup.sh
bash scripts/mariadb.sh start
trap 'bash scripts/mariadb.sh stop' EXIT
dotnet build Mitara.sln
dotnet test Mitara.sln --no-build
