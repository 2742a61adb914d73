#!/bin/sh
# Makes the CUPS printers Office (the default) and Draft, and builds the winspool.drv stand-in.
# Can run again without harm.
set -e
cd "$(dirname "$0")"
pgrep -x cupsd >/dev/null || cupsd
for q in Office Draft; do lpadmin -p $q -v file:///dev/null -E; done
lpoptions -d Office >/dev/null
gcc -shared -fPIC -o winspool.drv winspool.c -lcups
