#!/usr/bin/env bash
# Installs the Debian packages that the build, the tests and the start scripts need, where they are missing.
set -euo pipefail
packages="mono-complete xvfb mono-fastcgi-server4 nginx-light"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $missing
fi
