#!/usr/bin/env bash
# Starts the example host on the demo round (or the command file given), with the store page that
# VersionCheck reads served on 127.0.0.1 and the store's address pointed at it.
set -e
cd "$(dirname "$0")/.."
port=${STORE_PORT:-8765}
python3 -m http.server "$port" --bind 127.0.0.1 --directory stubs/store >/dev/null 2>&1 &
server=$!
trap 'kill $server' EXIT
sleep 1
export UNITY_WWW_MAP="https://play.google.com/store/apps/details|http://127.0.0.1:$port/store.html"
export UNITY_PLAYERPREFS=${UNITY_PLAYERPREFS:-$(mktemp -d)/PlayerPrefs.json}
if [ "${1:-}" = "-" ]; then dotnet run --project example; else dotnet run --project example -- "${1:-example/demo.txt}"; fi
