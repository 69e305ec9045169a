#!/usr/bin/env bash
# Builds the tasks and the stand-in Service Control Manager (stubs/), prepares a copy of NAnt 0.92 for
# Mono in .nant/, and runs it with the given arguments and the stand-in loaded first.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q
dotnet build stubs -nologo -v q
rm -rf .nant
cp -r "$(dotnet msbuild src -getProperty:PkgNAnt)/tools" .nant
sed -i 's#lib/mono/4.0#lib/mono/4.5#g' .nant/NAnt.exe.config
MONO_PATH="$PWD/stubs/bin/Debug/net48${MONO_PATH:+:$MONO_PATH}" exec mono .nant/NAnt.exe "$@"
