#!/usr/bin/env bash
# Builds the tool, points its cloud service setting at the stand-in, and runs it under Mono beside
# the stand-ins (stubs/with-stubs.sh), which stop when it exits.
cd "$(dirname "$0")" || exit 1
dotnet build src -nologo -v q || exit 1
out=src/bin/Debug/net48
sed -i "s#<value>http[^<]*KingdeeCloudService.asmx</value>#<value>http://127.0.0.1:${CLOUD_PORT:-18080}/K3Service/WebService/KingdeeCloudService.asmx</value>#" "$out/K3QGPTool.exe.config"
cd "$out" && MONO_IOMAP=all ../../../../stubs/with-stubs.sh mono K3QGPTool.exe
