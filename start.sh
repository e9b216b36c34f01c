#!/usr/bin/env bash
# The start: builds, runs the game's server stand-in in the background and the client in the
# host example (stubs/UnityHost) in the foreground; when the client ends, the server is stopped.
# The server's address and ports come from GALNETIX_SERVER_HOST, GALNETIX_TCP_PORT and
# GALNETIX_HTTP_PORT (default 127.0.0.1, 8012, 8018), for both sides.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Galnetix.sln --nologo -v q -clp:ErrorsOnly
dotnet stubs/GameServer/bin/Debug/net10.0/GameServer.dll > "${GALNETIX_SERVER_LOG:-/tmp/galnetix-server.log}" 2>&1 &
server=$!
trap 'kill -TERM "$server" 2>/dev/null; wait "$server" 2>/dev/null || true' EXIT
dotnet stubs/UnityHost/bin/Debug/net10.0/UnityHost.dll "$@"
