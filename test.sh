#!/usr/bin/env bash
# Builds every part, the stubs and the tests, then runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Fenrobex.sln -v q -nologo
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/Fenrobex.Tests/bin/Debug/net48/Fenrobex.Tests.dll
