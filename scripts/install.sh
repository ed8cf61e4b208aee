#!/usr/bin/env bash
# Installs the Debian packages that the build, the tests and the start scripts need, where they are missing,
# and the virtual printer (CUPS-PDF, queue "PDF") that the report's print job prints to.
set -euo pipefail
packages="mono-complete xvfb mono-fastcgi-server4 nginx-light unixodbc libsqliteodbc cups-daemon cups-client printer-driver-cups-pdf"
missing=""
for p in $packages; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y --no-install-recommends $missing
fi
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
lpstat -p PDF >/dev/null 2>&1 || { lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd; lpoptions -d PDF >/dev/null; }
