#!/usr/bin/env bash
# Builds the program and the service stand-in, then tries each job under Xvfb with openbox, as root.
set -u
cd "$(dirname "$0")/.."
dotnet build -nologo -v q || exit 1
out=$PWD/bin/Debug/net48 t=$(mktemp -d) pass=0 fail=0
mkdir -p $out/serv $t/serv && cc -o $out/serv/sss.exe stubs/sss.c || exit 1
export DISPLAY=:57
Xvfb $DISPLAY -nolisten tcp 2>/dev/null & pids=$!
sleep 1; openbox 2>/dev/null & pids="$pids $!"
trap 'kill $pids 2>/dev/null' EXIT
check() { if "${@:2}"; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL: $1"; fi; }
soon() { for i in {1..75}; do "$@" && return; sleep 0.2; done; false; }
alive() { ps -o stat= -p "$1" | grep -qv Z; }
gone() { for p; do ! alive $p || return; done; }
window() { wmctrl -l 2>/dev/null | grep -q "$1"; }

# Start and stop, with leftover apache and sss.exe running.
cp /bin/sleep $t/apache && cp /bin/sleep $t/sss.exe
$t/apache 99 & a=$!; $t/sss.exe 99 & s=$!
(cd $out && exec mono CFDi_a_PDF.exe) & prog=$!; pids="$pids $a $s $prog"
check "window titled CFDi a PDF" soon window "CFDi a PDF$"
check "leftovers killed at start" gone $a $s
srv=$(pgrep -x -P $prog sss.exe); pids="$pids $srv"
check "sss.exe runs in serv/" test "$(readlink /proc/$srv/cwd)" = $out/serv
check "127.0.0.1:555 accepts" eval "exec 3<>/dev/tcp/127.0.0.1/555"
$t/apache 99 & a=$!; pids="$pids $a"
wmctrl -c "CFDi a PDF"
check "closing the window ends the program" soon gone $prog
check "apache and sss.exe killed at exit" gone $a $srv

# Error path: no serv/sss.exe.
(cd $t && exec mono $out/CFDi_a_PDF.exe) & prog=$!; pids="$pids $prog"
check "message box shows" soon window "N/A $"
xdotool key Return
check "OK ends the program" soon gone $prog

echo "$pass passed, $fail failed"
[ $fail = 0 ]
