#!/usr/bin/env python3
"""A stand-in for an Xtream Codes server: its player API, served from a catalogue file.

Usage: python3 server.py PORT CATALOGUE.json   (PORT 0 picks a free port)
Prints the address it serves, http://127.0.0.1:PORT, once it listens on 127.0.0.1.
It answers player_api.php with no action (the account check) and the actions get_live_categories,
get_vod_categories, get_series_categories, get_live_streams, get_vod_streams, get_series and
get_simple_data_table. A refused login answers {"user_info":{"auth":0}} to every request.
"""
import base64
import datetime
import json
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlparse


def b64(text):
    return base64.b64encode(text.encode("utf-8")).decode("ascii")


def programmes(catalogue, stream_id):
    """The stream's programmes, dated from today plus each one's day offset."""
    stream = next((s for s in catalogue["live"]["streams"] if str(s["stream_id"]) == stream_id), None)
    today = datetime.date.today()
    listings = []
    for p in catalogue["epg"].get(stream_id, []) if stream else []:
        day = datetime.datetime.combine(today + datetime.timedelta(days=p["day"]), datetime.time())
        start = day + datetime.timedelta(hours=int(p["start"][:2]), minutes=int(p["start"][3:]))
        end = day + datetime.timedelta(hours=int(p["end"][:2]), minutes=int(p["end"][3:]))
        if end <= start:
            end += datetime.timedelta(days=1)
        listings.append({
            "title": b64(p["title"]), "description": b64(p["description"]),
            "start": start.strftime("%Y-%m-%d %H:%M:%S"), "end": end.strftime("%Y-%m-%d %H:%M:%S"),
            "start_timestamp": str(int(start.timestamp())), "stop_timestamp": str(int(end.timestamp())),
            "channel_id": stream["epg_channel_id"]})
    return {"epg_listings": listings}


def streams(catalogue, kind, stream_type):
    extra = {"stream_type": stream_type}
    if stream_type == "movie":
        extra["container_extension"] = "mp4"
    return [dict(s, num=i + 1, **extra) for i, s in enumerate(catalogue[kind]["streams"])]


def answer(catalogue, query, port):
    username, password = query.get("username", [""])[0], query.get("password", [""])[0]
    if {"username": username, "password": password} not in catalogue["accounts"]:
        return {"user_info": {"auth": 0}}
    actions = {
        "get_live_categories": lambda: catalogue["live"]["categories"],
        "get_vod_categories": lambda: catalogue["vod"]["categories"],
        "get_series_categories": lambda: catalogue["series"]["categories"],
        "get_live_streams": lambda: streams(catalogue, "live", "live"),
        "get_vod_streams": lambda: streams(catalogue, "vod", "movie"),
        "get_series": lambda: [dict(s, num=i + 1) for i, s in enumerate(catalogue["series"]["streams"])],
        "get_simple_data_table": lambda: programmes(catalogue, query.get("stream_id", [""])[0]),
    }
    action = query.get("action", [None])[0]
    if action is None:
        return {"user_info": {"username": username, "password": password, "auth": 1, "status": "Active"},
                "server_info": {"url": "127.0.0.1", "port": str(port)}}
    return actions[action]() if action in actions else None


def main():
    port, catalogue = int(sys.argv[1]), json.load(open(sys.argv[2], encoding="utf-8"))

    class Handler(BaseHTTPRequestHandler):
        def do_GET(self):
            url = urlparse(self.path)
            body = answer(catalogue, parse_qs(url.query), self.server.server_port) if url.path == "/player_api.php" else None
            if body is None:
                self.send_error(404)
                return
            data = json.dumps(body).encode("utf-8")
            self.send_response(200)
            self.send_header("Content-Type", "application/json")
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            self.wfile.write(data)

        def log_message(self, format, *args):
            pass

    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print(f"http://127.0.0.1:{server.server_port}", flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
