#!/bin/bash
# The start: builds the server stand-in and the player, starts the server stand-in on 127.0.0.1
# (login port $LOGIN_PORT, default 4320; game port $GAME_PORT, default 4330) with the reply script
# of stubs/GameServer, then the player, which takes commands on standard input (setting lines given
# as arguments go to the player). The server stops when the player ends.
set -e
cd "$(dirname "$0")/../.."
LOGIN_PORT=${LOGIN_PORT:-4320}
GAME_PORT=${GAME_PORT:-4330}
dotnet build stubs/GameServer/GameServer.csproj -v q -nologo -clp:ErrorsOnly >&2
dotnet build stubs/Player/Player.csproj -v q -nologo -clp:ErrorsOnly >&2
mono stubs/GameServer/bin/Debug/net48/GameServer.exe "$LOGIN_PORT" "$GAME_PORT" stubs/GameServer/replies.txt >&2 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
sleep 1
mono stubs/Player/bin/Debug/net48/Player.exe stubs/Player/bin/Debug/net48/player.settings "LoginSocket.m_nPort=$LOGIN_PORT" "$@"
