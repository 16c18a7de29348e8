#!/usr/bin/env bash
# Builds everything and runs each test assembly in its own xunit console process under Xvfb
# (the program's forms run inside the tests); fails when the build or any test fails.
set -e
cd "$(dirname "$0")/.."
dotnet build ClienteNMetrologico.slnx
for tests in tests/*/bin/Debug/*.Tests.dll; do
  MONO_IOMAP=all xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe "$tests" -parallel none
done
