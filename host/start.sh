#!/usr/bin/env bash
# Starts the game: the web-server stand-in on 127.0.0.1:8100 and the start program behind it.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build host/Host.csproj -o out/host -v q -nologo
dotnet build stubs/WebServer/WebServer.csproj -o out/server -v q -nologo
dotnet out/server/WebServer.dll 8100 out/server/data.json &
trap 'kill $!' EXIT
sleep 1
http_proxy=http://127.0.0.1:8100 dotnet out/host/Host.dll "$@"
