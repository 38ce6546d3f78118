#!/bin/bash
# Starts a program of this repo with the stand-ins of stubs/ (README): maps the hard-coded host
# names to 127.0.0.1 in /etc/hosts (once), starts the stand-in web server on port 80 (it stays
# running for the next start and for SoftUpdate.exe; stop it with pkill -f StubServer.exe) unless one
# answers there, puts stubs/ (cmd.exe, IEXPLORE.EXE) on PATH and runs the program under mono,
# in xvfb-run when no DISPLAY is set.
# Usage: stubs/start.sh [PROGRAM.exe [ARGS...]]   (default: KTNetworkWatchdog.exe)
here=$(cd "$(dirname "$0")" && pwd)
root=$(dirname "$here")
bin=$root/KTNetworkWatchdog/bin/Debug/net48
program=${1:-$bin/KTNetworkWatchdog.exe}
[ -f "$bin/KTNetworkWatchdog.exe" ] && [ -f "$program" ] || dotnet build "$root/KTNetworkWatchdog.slnx" || exit 1
for h in go.softsite.example client.softsite.example tools.sampletools.example sms.api.bz blog.author.example; do
    grep -qw "$h" /etc/hosts || echo "127.0.0.1 $h" >> /etc/hosts
done
if ! (exec 3<>/dev/tcp/127.0.0.1/80) 2>/dev/null; then
    files=$(mktemp -d)   # the soft site's download: a copy of the built program
    cp "$bin/KTNetworkWatchdog.exe" "$files/"
    mono "$root/stubs/StubServer/bin/Debug/net48/StubServer.exe" 80 "$here/data" "$files" &
    for i in $(seq 100); do (exec 3<>/dev/tcp/127.0.0.1/80) 2>/dev/null && break; sleep 0.2; done
fi
export PATH=$here:$PATH
program=$(realpath "$program")
shift
cd "$(dirname "$program")"
if [ -n "$DISPLAY" ]; then mono "$program" "$@"; else xvfb-run -a mono "$program" "$@"; fi
