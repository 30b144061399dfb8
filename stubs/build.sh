#!/usr/bin/env bash
# Builds the native stand-ins (C) into stubs/build/; the .NET stand-ins build with the parts that use them.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p build
for c in *.c; do
  [ -e "$c" ] || continue
  gcc -shared -fPIC -O2 -o "build/lib${c%.c}.so" "$c" -ldl
done
