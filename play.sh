#!/usr/bin/env bash
# Starts the game: the game-server stand-in on 127.0.0.1, then the Player reading commands from standard input.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Game.sln -v q -nologo >&2
PORT="${GAME_SERVER_PORT:-5077}"
export GAME_SERVER_RECORDS="${GAME_SERVER_RECORDS:-$PWD/.gameserver/records.json}"
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll --urls "http://127.0.0.1:$PORT" >/dev/null 2>&1 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for i in $(seq 50); do (echo >/dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break; sleep 0.1; done
export HTTP_PROXY="http://127.0.0.1:$PORT"
export PLAYERPREFS_DIR="${PLAYERPREFS_DIR:-$PWD/.playerprefs}"
dotnet stubs/Player/bin/Debug/net10.0/Player.dll
