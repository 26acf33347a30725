#!/usr/bin/env bash
# SodaGui: 依存のインストール、ソリューションのビルド、Mono でのテスト実行を行う。
set -euo pipefail
cd "$(dirname "$0")"
export DOTNET_CLI_TELEMETRY_OPTOUT=1 DOTNET_NOLOGO=1

if ! command -v mono >/dev/null 2>&1; then
  echo "== installing mono-complete"
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete >/dev/null
fi

echo "== restore"
dotnet restore SodaGui.sln
echo "== build"
dotnet build SodaGui.sln -c Release --no-restore -clp:NoSummary

echo "== test"
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: *//')
runner="$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
result=$(mktemp -d)/results.xml
set +e
mono "$runner" tests/SodaGui.Tests/bin/Release/net48/SodaGui.Tests.dll -noshadow -nologo -xml "$result"
rc=$?
set -e
passed=$(grep -o '<test [^>]*result="Pass"' "$result" | wc -l || true)
failed=$(grep -o '<test [^>]*result="Fail"' "$result" | wc -l || true)
echo "Tests: $passed passed, $failed failed"
if [ "$rc" -ne 0 ] || [ "$failed" -ne 0 ] || [ "$passed" -eq 0 ]; then
  exit 1
fi
