#!/usr/bin/env bash
# Installs what is missing, builds every part and runs every test.
# The last line it prints is "N passed, N failed, N skipped", summed over all test projects.
set -uo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh || exit 1
dotnet build Enterprise.slnx -nologo -v q || exit 1
log=$(mktemp)
MONO_IOMAP=all xvfb-run -a dotnet test Enterprise.slnx --no-build -nologo 2>&1 | tee "$log"
rc=${PIPESTATUS[0]}
awk '/^(Passed|Failed)! +- Failed:/ { gsub(",", ""); f += $4; p += $6; s += $8 }
     END { printf "%d passed, %d failed, %d skipped\n", p, f, s; exit (p + f == 0) }' "$log" || rc=1
rm -f "$log"
exit $rc
