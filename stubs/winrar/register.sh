#!/usr/bin/env bash
# Registers the WinRAR stand-in where Comm.ZIP looks for WinRAR: the default value of
# HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\WinRAR.exe, in Mono's registry
# (MONO_REGISTRY_PATH, or /etc/mono/registry as root).
set -e
here=$(cd "$(dirname "$0")" && pwd)
key="${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/software/microsoft/windows/currentversion/app paths/winrar.exe"
mkdir -p "$key"
printf '<values>\n<value name=""\ntype="string">%s</value>\n</values>\n' "$here/winrar" > "$key/values.xml"
