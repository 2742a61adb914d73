#!/bin/sh
# Starts the built program with the stand-ins of stubs/, after making the printers.
set -e
stubs=$(cd "$(dirname "$0")" && pwd)
sh "$stubs/printers.sh"
cd "$stubs/../src/bin/Debug/net48"
PATH="$stubs:$PATH" LD_LIBRARY_PATH="$stubs:$LD_LIBRARY_PATH" exec mono WindowsFormsApplication1.exe
