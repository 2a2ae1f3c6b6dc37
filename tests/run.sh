#!/bin/bash
# End-to-end: runs the built Watcher in a scratch folder as a user does.
d=$(mktemp -d)
dotnet build "$(dirname "$0")/../src" -o "$d/bin" -v q || exit 1
cd "$d" && mkdir -p w/sub
printf '.locky\n\n.cerber\n' > list.txt
printf 'w\nlist.txt\n1\n' > config.txt
dotnet bin/Watcher.dll > out.txt & pid=$!
for i in $(seq 30); do grep -q Monitorizando out.txt && break; sleep 1; done
touch w/a.locky w/b.txt w/e w/sub/c.tmp
mv w/sub/c.tmp w/sub/c.cerber
echo .zepto >> list.txt
sleep 65; touch w/d.zepto; sleep 2; kill $pid
n=0; f=0
ck() { if eval "$1"; then n=$((n+1)); else f=$((f+1)); echo "FAIL: $1"; fi; }
ck 'head -1 log.txt | grep -q "LOG DalraVia"'
for x in w/a.locky w/sub/c.cerber w/d.zepto; do ck "grep -q 'detectado: .*$x\$' log.txt && grep -q 'detectado: .*$x\$' out.txt"; done
ck "! grep -Eq 'b.txt|/e\$' log.txt"
echo "$n passed, $f failed"; [ $f = 0 ]
