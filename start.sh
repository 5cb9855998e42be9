#!/usr/bin/env bash
# Starts TalbeTo under Mono with its stand-ins (see README.md).
set -e
cd "$(dirname "$0")"
dotnet build TalbeTo.slnx -v q -nologo
exe=TalbeTo/bin/TalbeTo/TalbeTo.exe
export MONO_IOMAP=all
# The map and route server stand-in on a free port; it ends with the program (exec keeps this pid).
port=$((20000 + RANDOM % 20000))
while (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null; do port=$((port + 1)); done
mono stubs/MapServer/bin/Debug/net48/MapServer.exe $port $$ &
for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$port) 2>/dev/null && break; sleep 0.2; done
export http_proxy=http://127.0.0.1:$port
# Under Xvfb a window manager (openbox, openbox.xml) activates the shown window and maximizes the forms that
# ask so. Its rule marks every window undecorated, which adds a third atom to _NET_WM_STATE: Mono 6.8 on a
# 64-bit machine reads that list in 4-byte steps and sees both maximized atoms only then, so a form set back
# to Normal (Hide, Deactivate) is unmaximized and can shrink. A click on the desktop deactivates the form.
if [ -z "$DISPLAY" ]; then
    exec xvfb-run -a -s "-screen 0 800x600x24" sh -c 'openbox --config-file "$PWD/openbox.xml" & exec mono "$@"' sh "$exe" "$@"
else
    exec mono "$exe" "$@"
fi
