#!/usr/bin/env bash
# DESTRUCTION TANK: build, test or start the game (see README.md).
#   ./game.sh build   restore tools, build the game and its placeholder content
#   ./game.sh test    build, then run the tests under Xvfb
#   ./game.sh start   build, then start the game (under Xvfb when there is no display)
set -euo pipefail
cd "$(dirname "$0")"

build() {
  dotnet tool restore >/dev/null
  dotnet build DestructionTank.csproj -nologo -v q
}

# No display: start Xvfb. MonoGame asks for multisampling, which Xvfb's GLX only grants
# when SDL is told a GLX visual (NOTES: SDL_VIDEO_X11_VISUALID).
display() {
  if [ -z "${DISPLAY:-}" ]; then
    local n=$((90 + RANDOM % 100))
    Xvfb ":$n" -screen 0 1280x720x24 -nolisten tcp >/dev/null 2>&1 &
    XVFB_PID=$!
    trap 'kill $XVFB_PID 2>/dev/null || true' EXIT
    export DISPLAY=":$n"
    for _ in $(seq 50); do xdpyinfo >/dev/null 2>&1 && break; sleep 0.1; done
    export ALSOFT_DRIVERS="${ALSOFT_DRIVERS:-null}"
  fi
  if [ -z "${SDL_VIDEO_X11_VISUALID:-}" ]; then
    SDL_VIDEO_X11_VISUALID=$(glxinfo 2>/dev/null | grep -m1 -oE '^0x[0-9a-f]+' || true)
    export SDL_VIDEO_X11_VISUALID
  fi
}

case "${1:-start}" in
  build) build ;;
  test) build; display; dotnet test tests/DestructionTank.Tests.csproj -nologo "${@:2}" ;;
  start) build; display; cd bin/Debug/net10.0 && ./DestructionTank ;;
  *) echo "usage: $0 build|test|start" >&2; exit 2 ;;
esac
