#!/usr/bin/env bash
# Builds the native stand-ins (C) into stubs/build/; the .NET stand-ins build with the parts that use them.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
for c in *.c; do
  [ -e "$c" ] || continue
  gcc -shared -fPIC -O2 -o "build/lib${c%.c}.so" "$c" -ldl
done

# A local CA and a localhost certificate for the 12-lead service stand-in (twelvelead.py); Mono is
# told to trust the CA in the store of the user that runs the build and the tests.
tls=build/twelvelead
if [ ! -e "$tls/localhost.crt" ]; then
  mkdir -p "$tls"
  openssl req -x509 -newkey rsa:2048 -nodes -days 3650 -subj "/CN=SolveRel test CA $(date +%s%N)" \
    -keyout "$tls/ca.key" -out "$tls/ca.crt" 2>/dev/null
  openssl req -newkey rsa:2048 -nodes -subj "/CN=localhost" -keyout "$tls/localhost.key" -out "$tls/localhost.csr" 2>/dev/null
  printf 'subjectAltName=DNS:localhost,IP:127.0.0.1\nbasicConstraints=CA:FALSE\nextendedKeyUsage=serverAuth\n' > "$tls/ext.cnf"
  openssl x509 -req -in "$tls/localhost.csr" -CA "$tls/ca.crt" -CAkey "$tls/ca.key" -CAcreateserial -days 3650 \
    -extfile "$tls/ext.cnf" -out "$tls/localhost.crt" 2>/dev/null
fi
cert-sync --quiet --user "$tls/ca.crt" >/dev/null
