#!/usr/bin/env bash
# Stand-in for libEvdaFen: checks that the library exports exactly the entry points that the C#
# code declares in a DllImport, no fewer and no others.
# Usage: check-exports.sh path/to/libEvdaFen.so path/to/src
set -euo pipefail
declared=$(grep -rhoE 'extern [^(]*[^A-Za-z0-9_(]([A-Za-z0-9_]+) *\(' "$2" --include='*.cs' | sed -E 's/.*[^A-Za-z0-9_]([A-Za-z0-9_]+) *\($/\1/' | sort -u)
exported=$(nm -D --defined-only "$1" | awk '{print $3}' | sort -u)
missing=$(comm -23 <(echo "$declared") <(echo "$exported"))
extra=$(comm -13 <(echo "$declared") <(echo "$exported"))
if [ -n "$missing$extra" ]; then
    [ -z "$missing" ] || echo "libEvdaFen stand-in lacks: $missing" >&2
    [ -z "$extra" ] || echo "libEvdaFen stand-in exports undeclared: $extra" >&2
    # Removed, so that the next build doesn't take it as up to date.
    rm -f "$1"
    exit 1
fi
