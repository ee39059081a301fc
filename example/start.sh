#!/usr/bin/env bash
# Starts the content server stand-in on a free loopback port and the player with http_proxy
# pointing at it; the player reads its commands from standard input.
set -eu
cd "$(dirname "$0")/.."
dotnet build WelteVikAR.sln -v q -nologo >/dev/null
log=$(mktemp)
dotnet stubs/ContentServer/bin/Debug/net10.0/ContentServer.dll 0 >"$log" &
server=$!
trap 'kill $server 2>/dev/null; rm -f "$log"' EXIT
until grep -q listening "$log"; do sleep 0.1; done
http_proxy="http://127.0.0.1:$(grep -o '[0-9]*$' "$log")" dotnet example/Player/bin/Debug/net10.0/Player.dll
