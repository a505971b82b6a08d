#!/usr/bin/env python3
"""Stand-in for the text-message gateway, which can't be had here.

Serves the endpoints the desktop client posts to (desktopclient.php, plugin/balance.php,
plugin/outbox.php, plugin/inbox.php, plugin/update.php) on 127.0.0.1 only. Accounts and the
update information come from a JSON data file; messages are kept in memory while it runs.

    python3 stubs/gateway.py [--port 8080] [--data stubs/gateway.json]
"""
import argparse
import json
import threading
import time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs
from xml.sax.saxutils import escape

lock = threading.Lock()
accounts = []
update = {}
messages = []


def account(form):
    for a in accounts:
        if a["user"] == form.get("username") and a["password"] == form.get("password"):
            return a
    return None


def send(form):
    a = account(form)
    if a is None:
        return "ERROR: loginfailed"
    numbers = form.get("numbers", "").split(",")
    for n in numbers:
        if not (n.isascii() and n.isdigit()):
            return "ERROR: invalid number %s" % n
    when = int(form["tobesend"]) if form.get("tobesend") else int(time.time())
    with lock:
        if a["credits"] < len(numbers):
            return "ERROR: not enough credits"
        a["credits"] -= len(numbers)
        for n in numbers:
            messages.append({"owner": a["user"], "number": n, "message": form.get("message", ""),
                             "from": form.get("from", ""), "tts": form.get("tts", ""),
                             "ttslng": form.get("ttslng", ""), "time": when})
    return "OK: %d message(s) %s" % (len(numbers), "scheduled" if when > time.time() else "sent")


def balance(form):
    a = account(form)
    code, text, credits = (0, "ok", a["credits"]) if a else (1, "loginfailed", 0)
    return ("<response><item><resultcode>%d</resultcode><resultmessage>%s</resultmessage>"
            "<credits>%d</credits></item></response>" % (code, text, credits))


def listing(form, inbox):
    a = account(form)
    if a is None:
        return "<response/>"
    now = time.time()
    scheduled = not inbox and form.get("action") == "scheduled"
    with lock:
        found = [m for m in messages
                 if (m["number"] == a["number"] if inbox else m["owner"] == a["user"])
                 and (m["time"] > now) == scheduled]
    found.sort(key=lambda m: m["time"], reverse=True)
    rows = []
    for m in found:
        fields = dict(m, date=time.strftime("%Y-%m-%d %H:%M", time.localtime(m["time"])))
        rows.append("<sms>%s</sms>" % "".join("<%s>%s</%s>" % (k, escape(str(fields[k])), k)
                                              for k in ("number", "from", "message", "date", "tts", "ttslng")))
    return "<response>%s</response>" % "".join(rows)


def latest(form):
    return "<response><dtc>%s</dtc></response>" % "".join(
        "<%s>%s</%s>" % (k, escape(update.get(k, "")), k) for k in ("latestversion", "releasenotes", "downloadurl"))


ROUTES = {
    "desktopclient.php": (send, "text/plain"),
    "plugin/balance.php": (balance, "text/xml"),
    "plugin/outbox.php": (lambda form: listing(form, False), "text/xml"),
    "plugin/inbox.php": (lambda form: listing(form, True), "text/xml"),
    "plugin/update.php": (latest, "text/xml"),
}


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        name = self.path.split("?")[0].rsplit("/scripts/", 1)[-1].lstrip("/")
        if name not in ROUTES:
            self.send_error(404)
            return
        length = int(self.headers.get("Content-Length") or 0)
        body = self.rfile.read(length).decode("utf-8")
        form = {k: v[0] for k, v in parse_qs(body, keep_blank_values=True).items()}
        handler, kind = ROUTES[name]
        data = handler(form).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", kind + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8080)
    parser.add_argument("--data", default="stubs/gateway.json")
    args = parser.parse_args()
    with open(args.data, encoding="utf-8") as f:
        data = json.load(f)
    accounts.extend(data["accounts"])
    update.update(data["update"])
    ThreadingHTTPServer(("127.0.0.1", args.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
