#!/bin/bash
# End-to-end test: starts the real program with the stand-ins on its own Xvfb display and clicks
# through Mono's print dialog, at offsets from the window named "Print".
cd "$(dirname "$0")/.."
rtf="$PWD/src/SylaLio Contact Software License Terms cn.rtf"
export DISPLAY=:57
Xvfb $DISPLAY -screen 0 1024x768x24 2>/dev/null & xvfb=$!
trap 'kill $xvfb' EXIT
stubs/printers.sh || exit 1
passed=0 failed=0

# run START X,Y...: starts the program with START, clicks each offset, and waits for it to exit;
# sets $new to the jobs it printed.
run() {
	local before=$(lpstat -W all -o | cut -d' ' -f1) w= X Y i
	$1 >/dev/null 2>&1 & pid=$!
	for i in {1..60}; do w=$(xdotool search --name '^Print$' | head -1) && [ -n "$w" ] && break; sleep 0.5; done
	sleep 1; eval "$(xdotool getwindowgeometry --shell "$w")"
	for xy in "${@:2}"; do xdotool mousemove $((X + ${xy%,*})) $((Y + ${xy#*,})) click 1; sleep 0.5; done
	for i in {1..40}; do kill -0 $pid 2>/dev/null || break; sleep 0.5; done
	kill -0 $pid 2>/dev/null && { kill $pid; exited=no; } || exited=yes
	sleep 1; new=$(lpstat -W all -o | cut -d' ' -f1 | grep -vxF "$before")
}
# check NAME CONDITION...: one line a case
check() { if eval "$2"; then echo "ok: $1"; passed=$((passed+1)); else echo "FAIL: $1"; failed=$((failed+1)); fi; }
# printed QUEUE: exactly one new job, on QUEUE, completed, holding the licence .rtf
printed() {
	local id=${new#$1-}
	[ "$new" = "$1-$id" ] && lpstat -W completed -o $1 | grep -q "^$new " &&
		cmp -s "$rtf" /var/spool/cups/d$(printf %05d $id)-001
}
combo=298,50 office=113,70 draft=113,85 ok=303,281 cancel=388,281

run stubs/start.sh $combo $draft $ok
check "print on Draft" '[ $exited = yes ] && lpstat -d | grep -q ": Office$" && printed Draft'
run stubs/start.sh $combo $office $ok
check "print on Office" '[ $exited = yes ] && lpstat -d | grep -q ": Office$" && printed Office'
run stubs/start.sh $cancel
check "cancel" '[ $exited = yes ] && [ -z "$new" ] && lpstat -d | grep -q ": Office$"'
no_wordpad() { sh stubs/printers.sh && cd src/bin/Debug/net48 && LD_LIBRARY_PATH="$OLDPWD/stubs" exec mono WindowsFormsApplication1.exe; }
run no_wordpad $ok
check "WordPad missing" '[ $exited = yes ] && [ -z "$new" ]'

echo "$passed passed, $failed failed"
[ $failed = 0 ]
