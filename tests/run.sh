#!/usr/bin/env bash
# Builds SetKey and DelKey, starts them with mono as a user does, each case in a fresh HOME (so an
# empty Mono registry), and reads the Layers key's values.xml that they wrote.
cd "$(dirname "$0")/.." || exit 1
dotnet build -nologo -v q SetKey && dotnet build -nologo -v q DelKey || exit 1
set_key=$PWD/SetKey/bin/Debug/net48/SetKey.exe
del_key=$PWD/DelKey/bin/Debug/net48/DelKey.exe
layers=".mono/registry/CurrentUser/software/microsoft/windows nt/currentversion/appcompatflags/layers"
tmp=$(mktemp -d); trap 'rm -rf "$tmp"' EXIT
passed=0 failed=0
fresh() { home=$(mktemp -d -p "$tmp"); }
run() { HOME=$home mono "$@" 2>/dev/null; }
# One line a value, "name=data", sorted.
values() { tr -d '\n' 2>/dev/null < "$home/$layers/values.xml" | grep -o 'name="[^"]*"type="string">[^<]*' | sed 's/^name="\(.*\)"type="string">/\1=/' | LC_ALL=C sort; }
check() {
  if [ "$2" = "$3" ]; then passed=$((passed + 1))
  else failed=$((failed + 1)); printf 'FAIL: %s\n  expected: %s\n  got:      %s\n' "$1" "$3" "$2"; fi
}
game='C:\Program Files\Old Game\game.exe=# WINXPSP2'
other='C:\Other\x.exe=# WINXPSP2'
both=$(printf '%s\n%s' "$other" "$game")

fresh
run "$set_key" 'C:\Program' 'Files\Old' 'Game\game.exe'
check "SetKey creates the Layers key and the value, arguments joined with single spaces" "$(values)" "$game"
run "$set_key" 'C:\Other\x.exe'
check "SetKey adds a second path beside the first" "$(values)" "$both"
run "$set_key" 'C:\Program Files\Old Game\game.exe'
check "SetKey on a path already set keeps one value for it" "$(values)" "$both"

fresh
run "$del_key" 'C:\Other\x.exe'
check "DelKey with no Layers key exits 0 and writes nothing" "$?:$(values)" "0:"
run "$set_key" 'C:\Program Files\Old Game\game.exe'; run "$set_key" 'C:\Other\x.exe'
run "$del_key" 'C:\Program' 'Files\Old' 'Game\game.exe'
check "DelKey removes the path given as several arguments and keeps the other" "$(values)" "$other"
run "$del_key" 'C:\Absent.exe'
check "DelKey on an absent path exits 0 and changes nothing" "$?:$(values)" "0:$other"

for exe in "$set_key" "$del_key"; do
  run "$exe"; status=$([ $? -ne 0 ] && echo failed)
  check "${exe##*/} with no arguments fails and leaves the registry as it was" "$status:$(values)" "failed:$other"
done

fresh
run "$set_key" 'C:\Other\x.exe'
long="C:\\$(printf '%0300d' 0).exe"
code=$(HOME=$home xvfb-run -a sh -c 'timeout 8 mono "$0" "$1" 2>/dev/null; echo $?' "$set_key" "$long")
check "SetKey shows a registry error on an existing key in a message box, writing nothing" "$code:$(values)" "124:$other"

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
