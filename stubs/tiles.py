#!/usr/bin/env python3
# Stand-in for the layers' tile servers. tiles.py PORT answers GET .../Z/X/Y.png, also as an HTTP
# proxy, with a blank 256x256 PNG where 0 <= X, Y < 2**Z, and 404 otherwise.
import re, struct, sys, zlib
from http.server import BaseHTTPRequestHandler, HTTPServer


def chunk(kind, data):
    return struct.pack('>I', len(data)) + kind + data + struct.pack('>I', zlib.crc32(kind + data))


PNG = (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', 256, 256, 8, 0, 0, 0, 0))
       + chunk(b'IDAT', zlib.compress((b'\0' + b'\xff' * 256) * 256)) + chunk(b'IEND', b''))


class Tiles(BaseHTTPRequestHandler):
    def do_GET(self):
        tile = re.search(r'/(\d+)/(\d+)/(\d+)\.png$', self.path)
        if tile and max(int(tile[2]), int(tile[3])) < 2 ** int(tile[1]):
            self.send_response(200)
            self.send_header('Content-Length', str(len(PNG)))
            self.end_headers()
            self.wfile.write(PNG)
        else:
            self.send_error(404)


HTTPServer(('127.0.0.1', int(sys.argv[1])), Tiles).serve_forever()
