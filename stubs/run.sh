#!/bin/bash
# Sets going what stubs/ stands in for (a trusted certificate, libwininet.so, the Mastodon instance
# on https://localhost:8443), runs the command it is given, and stops the instance after
# (one that is already running is used and left running).
stubs=$(cd "$(dirname "$0")" && pwd)
[ -f "$stubs/cert.pem" ] || openssl req -x509 -newkey rsa:2048 -nodes -subj "/O=TweetLive stand-in $(date +%s)/CN=localhost" -addext subjectAltName=DNS:localhost \
    -keyout "$stubs/key.pem" -out "$stubs/cert.pem" -days 30 2>/dev/null || exit 1
cert-sync --user "$stubs/cert.pem" >/dev/null || exit 1
gcc -shared -fPIC -o "$stubs/libwininet.so" "$stubs/wininet.c" || exit 1
export LD_LIBRARY_PATH="$stubs${LD_LIBRARY_PATH:+:$LD_LIBRARY_PATH}"
up() { (exec 3<>/dev/tcp/127.0.0.1/8443) 2>/dev/null; }
if ! up; then
    python3 "$stubs/instance.py" "$stubs/cert.pem" "$stubs/key.pem" &
    instance=$!
    trap 'kill $instance' EXIT
    until up; do kill -0 $instance || exit 1; sleep 0.2; done
fi
"$@"
