#!/usr/bin/env bash
# Builds the module, its C stand-ins and its tests, and runs them under a 32-bit Mono.
#   ./build.sh test            install what is missing, build, run every test
#   ./build.sh example ARGS    run the example program with ARGS
# ARCH32=i386 (or armhf) picks the 32-bit architecture; by default armhf on arm64, i386 on amd64.
set -euo pipefail
ROOT=$(cd "$(dirname "$0")" && pwd)
HOST=$(dpkg --print-architecture)
case "$HOST" in arm64|armhf) ARCH32=${ARCH32:-armhf} ;; *) ARCH32=${ARCH32:-i386} ;; esac
case "$ARCH32" in
  armhf) CC=arm-linux-gnueabihf-gcc; CCPKG="gcc-arm-linux-gnueabihf libc6-dev-armhf-cross"; QEMU=qemu-arm ;;
  i386) CC=i686-linux-gnu-gcc; CCPKG="gcc-i686-linux-gnu libc6-dev-i386-cross"; QEMU=qemu-i386 ;;
  *) echo "unknown ARCH32 $ARCH32" >&2; exit 2 ;;
esac
MONO_DIR=$ROOT/.mono32/$ARCH32
OUT=$ROOT/.build/$ARCH32

log() { echo "== $*" >&2; }

install_packages() {
  local missing=()
  for p in libc6:$ARCH32 libgcc-s1:$ARCH32 zlib1g:$ARCH32 libgssapi-krb5-2:$ARCH32 mono-runtime mono-devel $CCPKG; do
    dpkg -s "$p" >/dev/null 2>&1 || missing+=("$p")
  done
  if [ ${#missing[@]} -gt 0 ]; then
    log "installing ${missing[*]}"
    dpkg --print-foreign-architectures | grep -qx "$ARCH32" || [ "$ARCH32" = "$HOST" ] || dpkg --add-architecture "$ARCH32"
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends "${missing[@]}" >/dev/null
  fi
}

unpack_mono() {
  if [ ! -x "$MONO_DIR/usr/bin/mono-sgen" ]; then
    log "unpacking the $ARCH32 Mono runtime into $MONO_DIR"
    mkdir -p "$MONO_DIR/debs"
    (cd "$MONO_DIR/debs" && apt-get download -qq "mono-runtime-sgen:$ARCH32" "mono-runtime-common:$ARCH32" 2>/dev/null)
    for deb in "$MONO_DIR"/debs/*.deb; do dpkg -x "$deb" "$MONO_DIR"; done
    ln -sf libmono-native.so.0.0.0 "$MONO_DIR/usr/lib/libmono-native.so"
  fi
  sed "s#\$mono_libdir#$MONO_DIR/usr/lib#g" /etc/mono/config > "$MONO_DIR/config"
  MONO=("$MONO_DIR/usr/bin/mono-sgen" --config "$MONO_DIR/config")
  if ! "${MONO[@]}" --version >/dev/null 2>&1; then
    command -v "$QEMU" >/dev/null || DEBIAN_FRONTEND=noninteractive apt-get install -y -qq qemu-user >/dev/null
    MONO=("$QEMU" -L / "${MONO[@]}")
  fi
  # Tests that start a child process run it with the same command.
  export SEARCHMUSIC_MONO="${MONO[*]}"
}

build() {
  mkdir -p "$OUT"
  log "building the stand-ins with $CC"
  "$CC" -shared -fPIC -O1 -Wall -o "$OUT/libstandins.so" "$ROOT"/stubs/*.c -ldl
  log "building the module and its tests"
  rm -f "$OUT/tests/SearchMusic.Tests.dll"
  dotnet build "$ROOT/tests/SearchMusic.Tests" -c Release -nologo -v q -o "$OUT/tests" | grep -E "error|warn" || true
  [ -f "$OUT/tests/SearchMusic.Tests.dll" ] || { echo "build failed" >&2; exit 1; }
  cp "$OUT/libstandins.so" "$OUT/tests/"
}

run_tests() {
  local runner report
  runner=$(ls "$HOME"/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.x86.exe)
  report=$OUT/tests/report.txt
  set +e
  (cd "$OUT/tests" && MONO_IOMAP=all "${MONO[@]}" "$runner" SearchMusic.Tests.dll -noappdomain -parallel none) 2>&1 | tee "$report"
  set -e
  local line total failed errors skipped
  line=$(grep -E "Total: [0-9]+" "$report" | tail -n 1)
  total=$(sed -E 's/.*Total: ([0-9]+).*/\1/' <<<"$line")
  errors=$(sed -E 's/.*Errors: ([0-9]+).*/\1/' <<<"$line")
  failed=$(sed -E 's/.*Failed: ([0-9]+).*/\1/' <<<"$line")
  skipped=$(sed -E 's/.*Skipped: ([0-9]+).*/\1/' <<<"$line")
  [ -n "$line" ] || { total=0; errors=1; failed=0; skipped=0; }
  echo "$((total - failed - skipped)) passed, $((failed + errors)) failed"
  [ "$total" -gt 0 ] && [ "$((failed + errors))" -eq 0 ]
}

run_example() {
  rm -f "$OUT/example/SearchMusic.Example.exe"
  dotnet build "$ROOT/examples/SearchMusic.Example" -c Release -nologo -v q -o "$OUT/example" | grep -E "error" || true
  [ -f "$OUT/example/SearchMusic.Example.exe" ] || { echo "build failed" >&2; exit 1; }
  cp "$OUT/libstandins.so" "$OUT/example/"
  (cd "$OUT/example" && "${MONO[@]}" SearchMusic.Example.exe "$@")
}

command=${1:-test}
[ $# -gt 0 ] && shift
install_packages
unpack_mono
build
case "$command" in
  test) run_tests ;;
  example) run_example "$@" ;;
  *) echo "usage: ./build.sh test | ./build.sh example ARGS" >&2; exit 2 ;;
esac
