#!/usr/bin/env bash
# One entry point: ./build.sh [build|test|start|example] — installs what is missing, builds, then runs.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

install() {
  if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-devel xvfb xauth >/dev/null
  fi
}

build() { dotnet build CadParts.slnx -nologo -v:q -clp:ErrorsOnly; }

case "${1:-build}" in
  build) install && build ;;
  test) install && build || exit 1
    timeout 1800 xvfb-run -a mono bin/xunit.console.exe bin/Tests.dll -noappdomain -parallel none ;;
  start) shift; install && build >&2 || exit 1; exec xvfb-run -a mono bin/Host.exe "$@" ;;
  example) install && build || exit 1; exec mono bin/ConDataGridExample.exe ;;
  *) echo "usage: ./build.sh [build|test|start [drawing]|example]"; exit 2 ;;
esac
