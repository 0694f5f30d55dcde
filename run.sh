#!/usr/bin/env bash
# One entry point for the README's commands:
#   ./run.sh test                       installs what is missing, builds, runs the tests
#   ./run.sh start CLINICAL_REF ARGS..  builds, then runs example/ with ARGS (see README) while the
#                                       stand-in clinical system has CLINICAL_REF selected
#   ./run.sh install                    builds, then runs installutil on the component
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
bin=bin/Debug/net48

# Installs the Debian packages that are missing, then restores and builds the solution.
prepare() {
  local missing=""
  for package in mono-complete libgdiplus xvfb xauth; do
    dpkg -s "$package" >/dev/null 2>&1 || missing="$missing $package"
  done
  if [ -n "$missing" ]; then
    apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
  fi
  dotnet build "$root" -nologo -v q
}

# Puts the stand-in regasm where RegisterCOMDLL.Commit starts it: the runtime directory + "regasm.exe".
place_regasm() {
  cp "$root/stubs/regasm/$bin/regasm.exe" \
     "$(csharp -e 'print(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory());')regasm.exe"
}

# Lays out run/ as the machine the component expects (the stand-in install under ./C:/EvmeriaScan2,
# read through MONO_IOMAP=all), starts the stand-in SQL Server on the port that the install's config
# names, runs the command in run/ on a display, and stops the server when the command ends.
with_standins() {
  local run="$root/run" program="$root/run/C:/EvmeriaScan2/Program" port server
  rm -rf "$run" && mkdir -p "$run/C:"
  cp -r "$root/stubs/EvmeriaScan2" "$run/C:/EvmeriaScan2"
  cp "$root/stubs/ClinicalAPI/ClinicalSystem.tsv" "$run/"
  [ -z "${selected:-}" ] || sed -i "s/^Selected\t.*/Selected\t$selected/" "$run/ClinicalSystem.tsv"
  cp "$root/stubs/Encryption/$bin/Encryption.dll" "$program/"
  # Mono's assembly loader ignores MONO_IOMAP: Assembly.LoadFrom needs this literal name.
  ln -s "C:/EvmeriaScan2/Program/Encryption.dll" "$run/C:\\EvmeriaScan2\\Program\\Encryption.dll"
  port=$(grep -o '127\.0\.0\.1,[0-9]*' "$program/EvmeriaScan2.exe.config" | cut -d, -f2)
  mono "$root/stubs/SqlServer/$bin/SqlServer.exe" "$port" "$run/C:/EvmeriaScan2/Database" &
  server=$!
  trap "kill $server 2>/dev/null || true" EXIT
  until (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; do kill -0 "$server"; sleep 0.2; done
  cd "$run"
  export MONO_IOMAP=all EVMERIA_RUN_DIR="$run"
  if [ -n "${DISPLAY:-}" ]; then "$@"; else xvfb-run -a "$@"; fi
}

case "${1:-}" in
  test)
    prepare
    place_regasm
    with_standins dotnet test "$root" --no-build -nologo
    ;;
  start)
    prepare
    selected=$2
    shift 2
    with_standins mono "$root/example/$bin/Example.exe" "$@"
    ;;
  install)
    prepare
    place_regasm
    mkdir -p "$root/run" && cd "$root/run"
    # installutil reads an argument starting with "/" as an option, so the path is relative.
    mono /usr/lib/mono/4.5/installutil.exe "../src/$bin/Evmeria.Orpheus.COMInterface.dll"
    # Commit starts regasm without waiting for it; its record is run/registry.tsv.
    sleep 3
    ;;
  *)
    echo "usage: ./run.sh test | start CLINICAL_REF KEY PATIENT_ID SURNAME FORENAME DATE_OF_BIRTH SEX LOCATION | install" >&2
    exit 2
    ;;
esac
