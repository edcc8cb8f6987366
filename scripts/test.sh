#!/usr/bin/env bash
# Builds and starts PELMERIO (scripts/start.sh), then runs the tests over HTTP against it.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
bash "$top/scripts/start.sh"
cd "$top/tests" && dotnet test -nologo "$@"
