#!/bin/bash
# Builds TweetLive.exe, puts an .mcd setting for the stand-in instance (setting.txt) into its MastodonSettings
# folder, and starts it under Mono through run.sh.
cd "$(dirname "$0")/.." && dotnet build src/TweetLive -v q -nologo || exit 1
out=$PWD/src/TweetLive/bin/Debug/net48
mkdir -p "$out/MastodonSettings"
(cd stubs && rm -f "$out/MastodonSettings/localhost.mcd" && python3 -m zipfile -c "$out/MastodonSettings/localhost.mcd" setting.txt) || exit 1
MONO_IOMAP=all stubs/run.sh mono "$out/TweetLive.exe"
