#!/usr/bin/env bash
# Starts the MDM server stand-in (unless one already answers on its port) and the text-mode phone on it.
# The phone trusts the server's certificate through SSL_CERT_FILE, as an enrolled phone trusts its MDM server.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build VelsaBex.slnx -v q -nologo -clp:ErrorsOnly 1>&2
url="${VELSABEX_SERVER_URL:-https://localhost:9443}"
hostport="${url#https://}"
if ! (exec 3<>"/dev/tcp/${hostport%:*}/${hostport##*:}") 2>/dev/null; then
  log="$(mktemp)"
  dotnet stubs/MdmServer/bin/Debug/net10.0/MdmServer.dll > "$log" 2>&1 &
  server=$!
  trap 'kill $server 2>/dev/null' EXIT
  for _ in $(seq 1 100); do
    grep -q "listening" "$log" && break
    kill -0 $server 2>/dev/null || { cat "$log"; exit 1; }
    sleep 0.2
  done
  cat "$log"
fi
SSL_CERT_FILE="$PWD/stubs/MdmServer/server.crt" dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
