#!/usr/bin/env bash
# Builds everything, starts the SQL Server stand-in on a fresh database, runs all tests under
# Mono and stops the stand-in again.
set -euo pipefail
cd "$(dirname "$0")"
PORT=14330
dotnet build BrivaTo.slnx
daten=$(mktemp -d)
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServerStandIn.dll $PORT "$daten/BrivaTo.db" 002_deZalmeZoDAL/sql/BrivaTo.sql &
standin=$!
trap 'kill $standin 2>/dev/null; rm -rf "$daten"' EXIT
for i in $(seq 1 60); do
  (echo > /dev/tcp/127.0.0.1/$PORT) 2>/dev/null && break
  sleep 0.5
done
dotnet test tests/BrivaTo.Tests.csproj --no-build
