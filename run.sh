#!/usr/bin/env bash
# Starts the game: builds, runs the game server stand-in on this machine, then the Player with the
# command file given (or commands from standard input). Stops the server when the Player ends.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Pixel.sln -nologo -v q >/dev/null
export PIXEL_HOST="${PIXEL_HOST:-127.0.0.1}" PIXEL_PORT="${PIXEL_PORT:-9527}"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll &
server=$!
trap 'kill $server 2>/dev/null' EXIT
until (exec 3<>"/dev/tcp/$PIXEL_HOST/$PIXEL_PORT") 2>/dev/null; do sleep 0.2; done
dotnet stubs/Player/bin/Debug/net10.0/Player.dll "$@"
