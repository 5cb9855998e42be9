#!/usr/bin/env bash
# Builds TalbeTo and runs its tests (see README.md), one test class per Mono test host: libgdiplus
# now and then aborts or hangs a host, and a class whose host did so is run again, up to three
# runs; a failing test is not run again. Ends with 1 when any class did not pass.
set -uo pipefail
cd "$(dirname "$0")"
dotnet build TalbeTo.slnx -v q -nologo || exit 1
status=0
for class in $(sed -n 's/^    public class \([A-Za-z]*Tests\)$/\1/p' tests/TalbeTo.Tests/*.cs); do
    for run in 1 2 3; do
        xvfb-run -a dotnet test TalbeTo.slnx --no-build --blame-hang-timeout 5m --filter "FullyQualifiedName~TalbeTo.Tests.$class." 2>&1 | tee /tmp/talbeto-test.log
        [ "${PIPESTATUS[0]}" = 0 ] && break
        if [ $run = 3 ] || ! grep -q "aborted" /tmp/talbeto-test.log; then
            status=1
            break
        fi
        echo "The test host of $class was aborted; running $class again."
    done
done
exit $status
