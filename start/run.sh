#!/usr/bin/env bash
# Starts the server replacement (stubs/Server) and the program (start/) with it, reading commands
# from standard input. Arguments go to the program: bash start/run.sh [Window|VR_AIO|VR_Mobile] [TYPE] [options]
# PORT sets the server's port (18080); SERVER_VERSION the version that its version.xml advertises.
set -e
cd "$(dirname "$0")/.."
PORT=${PORT:-18080}
for project in start/Start.csproj stubs/Server/Server.csproj; do
  out=$(dotnet build -v q -nologo "$project") || { echo "$out" >&2; exit 1; }
done
dotnet stubs/Server/bin/Debug/net10.0/LessonsServer.dll "$PORT" stubs/Server/seed.json ${SERVER_VERSION:-} >&2 &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/"$PORT") 2>/dev/null; do sleep 0.2; done
http_proxy=http://127.0.0.1:$PORT dotnet start/bin/Debug/net10.0/Start.dll "$@"
