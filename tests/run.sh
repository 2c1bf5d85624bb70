#!/bin/bash
# Builds the site and the tests, then runs the tests under mono.
set -e
cd "$(dirname "$0")/.."
dotnet build Rottebekaempelse.csproj -nologo -v q
dotnet build tests/Rottebekaempelse.Tests.csproj -nologo -v q
set +e
mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe \
    tests/bin/Debug/net48/Rottebekaempelse.Tests.dll -noshadow -xml tests/bin/results.xml
rc=$?
python3 - <<'PY'
import xml.etree.ElementTree as ET
a = ET.parse('tests/bin/results.xml').getroot().find('assembly')
print('%s passed, %s failed, %s skipped' % (a.get('passed'), int(a.get('failed')) + int(a.get('errors')), a.get('skipped')))
PY
exit $rc
