#!/usr/bin/env bash
# Stand-in for a printer: a CUPS scheduler of its own (Debian's cups) on 127.0.0.1:PORT with one
# PostScript queue, FilePrinter, with A4 paper, whose device is a file: each print of the program (System.Drawing.Printing
# under Mono, which prints through CUPS) ends up as DIR/out/print.ps, the last job replacing the one before.
# The program reaches it with CUPS_SERVER=127.0.0.1:PORT in its environment.
#
#   stubs/Cups/file-printer.sh PORT DIR      (runs cupsd in the background, writes DIR/cupsd.pid)
set -euo pipefail
port=${1:?port}
dir=$(realpath -m "${2:?folder}")
mkdir -p "$dir"/{spool,cache,state,log,out}
chmod 755 "$dir"
chmod 777 "$dir/out"
cat > "$dir/cupsd.conf" <<CONF
Listen 127.0.0.1:$port
LogLevel info
WebInterface No
DefaultAuthType None
<Location />
  Order allow,deny
  Allow all
</Location>
<Policy default>
  <Limit All>
    Order deny,allow
  </Limit>
</Policy>
CONF
cat > "$dir/cups-files.conf" <<CONF
ServerRoot $dir
RequestRoot $dir/spool
CacheDir $dir/cache
StateDir $dir/state
ErrorLog $dir/log/error_log
AccessLog $dir/log/access_log
PageLog $dir/log/page_log
FileDevice Yes
User lp
Group lp
CONF
nohup /usr/sbin/cupsd -f -c "$dir/cupsd.conf" -s "$dir/cups-files.conf" >"$dir/log/cupsd.out" 2>&1 &
echo $! > "$dir/cupsd.pid"
# lpstat -r exits 0 when it says "scheduler is not running" too: wait for the words.
for i in $(seq 50); do [ "$(lpstat -h "127.0.0.1:$port" -r 2>/dev/null)" = "scheduler is running" ] && break; sleep 0.1; done
lpadmin -h "127.0.0.1:$port" -p FilePrinter -E -v "file://$dir/out/print.ps" -m drv:///sample.drv/generic.ppd 2>/dev/null
lpadmin -h "127.0.0.1:$port" -d FilePrinter
lpadmin -h "127.0.0.1:$port" -p FilePrinter -o PageSize=A4
echo "CUPS on 127.0.0.1:$port, queue FilePrinter -> $dir/out/print.ps"
