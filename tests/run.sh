#!/usr/bin/env bash
# Builds the site, the central license service's stand-in and the tests, then runs every test:
# first the code's own, with the stand-in started, then the started site's (deploy/site.sh).
# Settings: SITE_PORT (8080), SITE_FASTCGI_PORT (9000), CENTRAL_LICENSE_PORT (8090).
# Ends with the line "N passed, N failed"; exits non-zero when a test fails.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
cd "$root"
export SITE_PORT=${SITE_PORT:-8080} CENTRAL_LICENSE_PORT=${CENTRAL_LICENSE_PORT:-8090}
results=$(mktemp -d)

bash deploy/site.sh install || exit 1
dotnet build -nologo -v q stubs/CentralLicenseService/CentralLicenseStub.csproj || exit 1
dotnet build -nologo -v q tests/SiteLicenseServer.Tests/SiteLicenseServer.Tests.csproj || exit 1
runner=${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
tests=tests/SiteLicenseServer.Tests/bin/Debug/net48/SiteLicenseServer.Tests.dll

mono stubs/CentralLicenseService/bin/CentralLicenseStub.exe "$CENTRAL_LICENSE_PORT" > "$results/stub.log" 2>&1 &
stub=$!
trap 'kill $stub 2>/dev/null; bash deploy/site.sh stop' EXIT
for i in $(seq 1 60); do
    curl -s -o /dev/null "http://127.0.0.1:$CENTRAL_LICENSE_PORT/" && break
    sleep 1
done

mono "$runner" "$tests" -notrait Category=Site -xml "$results/code.xml"
bash deploy/site.sh start && mono "$runner" "$tests" -trait Category=Site -xml "$results/site.xml"

total=0
failed=0
for file in code site; do
    if [ ! -f "$results/$file.xml" ]; then
        echo "the $file tests did not run" >&2
        failed=$((failed + 1))
        continue
    fi
    summary=$(grep -o '<assembly [^>]*>' "$results/$file.xml")
    total=$((total + $(echo "$summary" | sed 's/.* total="\([0-9]*\)".*/\1/')))
    failed=$((failed + $(echo "$summary" | sed 's/.* failed="\([0-9]*\)".*/\1/') + $(echo "$summary" | sed 's/.* errors="\([0-9]*\)".*/\1/')))
done
echo "$((total - failed < 0 ? 0 : total - failed)) passed, $failed failed"
[ "$failed" -eq 0 ]
