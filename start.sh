#!/usr/bin/env bash
# Starts TalbeTo under Mono with its stand-ins (see README.md).
set -e
cd "$(dirname "$0")"
dotnet build TalbeTo.slnx -v q -nologo
exe=003_TalbeTo/bin/TalbeTo/TalbeTo.exe
export MONO_IOMAP=all
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 800x600x24" mono "$exe" "$@"
else
    exec mono "$exe" "$@"
fi
