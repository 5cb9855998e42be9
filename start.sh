#!/usr/bin/env bash
# Starts TalbeTo under Mono with its stand-ins (see README.md).
set -e
cd "$(dirname "$0")"
dotnet build TalbeTo.slnx -v q -nologo
exe=003_TalbeTo/bin/TalbeTo/TalbeTo.exe
export MONO_IOMAP=all
# The map and route server stand-in on a free port; it ends with the program (exec keeps this pid).
port=$((20000 + RANDOM % 20000))
while (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do port=$((port + 1)); done
mono stubs/MapServer/bin/Debug/net48/MapServer.exe $port $$ &
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
export http_proxy=http://127.0.0.1:$port
# The shell stand-in activates the shown window where no window manager does (it ends with the program).
shell=stubs/shell/obj/shell
[ "$shell" -nt stubs/shell/shell.c ] || { mkdir -p stubs/shell/obj && gcc -O2 -o "$shell" stubs/shell/shell.c -lX11; }
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 800x600x24" sh -c '"$0" $$ & exec mono "$@"' "$shell" "$exe" "$@"
else
    "$shell" $$ &
    exec mono "$exe" "$@"
fi
