#!/usr/bin/env bash
# Builds and starts the stand-ins on 127.0.0.1: the SQL Server stand-in on $SQL_PORT (default 14333)
# and the cloud service stand-in on $CLOUD_PORT (default 18080). Sets the host login stand-in's login
# for them (HOST_LOGIN_* variables, each kept where already set), runs the command given, then stops
# the stand-ins and exits with the command's status.
here=$(cd "$(dirname "$0")" && pwd)
export SQL_PORT=${SQL_PORT:-14333} CLOUD_PORT=${CLOUD_PORT:-18080}
for stub in SqlServer CloudService; do
    dotnet build "$here/$stub" -nologo -v q || exit 1
done
dotnet "$here/SqlServer/bin/Debug/net10.0/SqlServer.dll" "$SQL_PORT" & sql=$!
dotnet "$here/CloudService/bin/Debug/net10.0/CloudService.dll" "$CLOUD_PORT" & cloud=$!
trap 'kill $sql $cloud 2>/dev/null' EXIT
for port in $SQL_PORT $CLOUD_PORT; do
    for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
done
kill -0 $sql $cloud || { echo "a stand-in did not start (is its port taken?)" >&2; exit 1; }
export HOST_LOGIN_CONNECTSTRING="${HOST_LOGIN_CONNECTSTRING-Persist Security Info=True;Provider=SQLOLEDB.1;Data Source=127.0.0.1,$SQL_PORT;Initial Catalog=AIS;User ID=sa;Password=stand-in}"
export HOST_LOGIN_PRODUCTNO="${HOST_LOGIN_PRODUCTNO-1234567890}"
export HOST_LOGIN_CUSTOMERNAME="${HOST_LOGIN_CUSTOMERNAME-Stand-in Customer}"
export HOST_LOGIN_SIGNATURE="${HOST_LOGIN_SIGNATURE-STANDIN-SIGNATURE-0001}"
"$@"
