#!/usr/bin/env bash
# Starts the updater with the given arguments on the user's display, against the stand-ins: the update
# server (stubs/update-server.sh serving stubs/updates), wininet (stubs/bin/libwininet.so), the address
# translator tool 1.2.0 beside the updater and its installer 1.3.0 on the server.
set -u
cd "$(dirname "$0")/.."
dotnet build -v q --nologo >/dev/null || exit 1
port=${UPDATE_SERVER_PORT:-18080}
stubs/update-server.sh stubs/updates "$port" & server=$!
until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do sleep 0.1; done
http_proxy=http://127.0.0.1:$port LD_LIBRARY_PATH=stubs/bin MONO_IOMAP=all \
    mono AddressTranslatorToolUpdater/bin/Debug/net48/AddressTranslatorToolUpdater.exe "$@"
code=$?
kill "$server"
echo "exit code: $((code > 127 ? code - 256 : code))"
