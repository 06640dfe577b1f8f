# Stand-in for a Mastodon instance (the server TweetLive signs in and posts through): the API calls
# TweetLive makes, over HTTPS on 127.0.0.1, state in memory. Prints one line per sign-in, post and boost.
import base64, email, itertools, json, secrets, ssl, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT = 8443
AVATAR = base64.b64decode("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=")
ids = itertools.count(1)
codes, tokens, media, statuses = {}, {}, set(), {}


class Instance(BaseHTTPRequestHandler):
    def reply(self, code, body, ctype="application/json"):
        data = body if isinstance(body, bytes) else json.dumps(body).encode()
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def url(self, path):
        return "https://%s%s" % (self.headers["Host"], path)

    def account(self, name):
        return {"id": name, "username": name, "acct": name, "display_name": name,
                "url": self.url("/@" + name), "avatar": self.url("/avatars/%s.png" % name)}

    def form(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        ctype = self.headers.get("Content-Type", "")
        if ctype.startswith("multipart/"):
            parts = email.message_from_bytes(b"Content-Type: " + ctype.encode() + b"\r\n\r\n" + body).get_payload()
            return {p.get_param("name", header="content-disposition"): [p.get_payload(decode=True)] for p in parts}
        return urllib.parse.parse_qs(body.decode())

    def do_GET(self):
        path, _, query = self.path.partition("?")
        if path == "/oauth/authorize":
            code = secrets.token_hex(8)
            codes[code] = urllib.parse.parse_qs(query).get("client_id", [None])[0]
            return self.reply(200, b"<html><body>Authorization code: <code>%s</code></body></html>" % code.encode(), "text/html")
        if path.startswith("/avatars/"):
            return self.reply(200, AVATAR, "image/png")
        user = self.user()
        if path == "/api/v1/accounts/verify_credentials" and user:
            return self.reply(200, self.account(user))
        self.reply(401 if not user else 404, {"error": "not found" if user else "invalid token"})

    def user(self):
        return tokens.get(self.headers.get("Authorization", "")[len("Bearer "):])

    def do_POST(self):
        form = self.form()
        if self.path == "/oauth/token":
            code = form.get("code", [""])[0]
            if codes.get(code, "") != form.get("client_id", [None])[0]:
                return self.reply(400, {"error": "invalid_grant"})
            del codes[code]
            user = "user%d" % (len(tokens) + 1)
            token = secrets.token_hex(16)
            tokens[token] = user
            print("sign-in: %s" % user, flush=True)
            return self.reply(200, {"access_token": token, "token_type": "Bearer", "scope": "read write", "created_at": 0})
        user = self.user()
        if not user:
            return self.reply(401, {"error": "invalid token"})
        if self.path == "/api/v1/media":
            if not form.get("file", [b""])[0]:
                return self.reply(422, {"error": "file is missing"})
            mid = str(next(ids))
            media.add(mid)
            return self.reply(200, {"id": mid, "type": "image", "url": self.url("/media/" + mid)})
        if self.path == "/api/v1/statuses":
            attached = form.get("media_ids[]", [])
            if not form.get("status") or not set(attached) <= media:
                return self.reply(422, {"error": "status or media_ids is invalid"})
            sid = str(next(ids))
            statuses[sid] = {"id": sid, "content": form["status"][0], "url": self.url("/@%s/%s" % (user, sid)),
                             "account": self.account(user), "media_attachments": [{"id": m, "type": "image"} for m in attached]}
            print("post %s by %s: %s (media: %s)" % (sid, user, form["status"][0], ", ".join(attached) or "none"), flush=True)
            return self.reply(200, statuses[sid])
        parts = self.path.split("/")
        if len(parts) == 6 and parts[1:4] == ["api", "v1", "statuses"] and parts[5] == "reblog":
            if parts[4] not in statuses:
                return self.reply(404, {"error": "Record not found"})
            print("boost of %s by %s" % (parts[4], user), flush=True)
            return self.reply(200, {"id": str(next(ids)), "account": self.account(user), "reblog": statuses[parts[4]]})
        self.reply(404, {"error": "not found"})

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", PORT), Instance)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(sys.argv[1], sys.argv[2])
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.serve_forever()
