#!/usr/bin/env python3
"""Stand-in for the 12-lead web service that 007's TwelveLeadSubmissionClient talks to.

HTTPS on 127.0.0.1 with the localhost certificate that stubs/build.sh makes (its CA is the one Mono
is told to trust). Basic credentials are checked against --users.
  GET  /TwelveLeadService.svc/TwelveLead/DistributionLists  -> {"DistributionLists": [...]} (--lists)
  POST /TwelveLeadService.svc/TwelveLead/DeviceSave         -> checks Content-MD5 against the body,
       inflates the gzip, parses the JSON and keeps each report in --store as <n>.json (patient,
       distribution list, file name) beside <n>.<file name> (the decoded file). A report for a list
       the user does not have is refused (403).

usage: twelvelead.py --store DIR [--port N] [--users user:password,...] [--lists "A;B"]
Prints "PORT n" once it listens (--port 0, the default, takes a free port).
"""
import argparse, base64, gzip, hashlib, json, os, ssl, sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

TLS = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'build', 'twelvelead')
BASE = '/TwelveLeadService.svc/TwelveLead/'


class Service(BaseHTTPRequestHandler):
    def reply(self, status, body=b''):
        self.send_response(status)
        self.send_header('Content-Type', 'application/json')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def user(self):
        auth = self.headers.get('Authorization', '')
        if not auth.startswith('Basic '):
            return None
        name, _, password = base64.b64decode(auth[6:]).decode('utf-8').partition(':')
        return name if self.server.users.get(name) == password else None

    def do_GET(self):
        if self.path != BASE + 'DistributionLists':
            return self.reply(404)
        if not self.user():
            return self.reply(401)
        self.reply(200, json.dumps({'DistributionLists': self.server.lists}).encode())

    def do_POST(self):
        if self.path != BASE + 'DeviceSave':
            return self.reply(404)
        if not self.user():
            return self.reply(401)
        body = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        if self.headers.get('Content-MD5') != base64.b64encode(hashlib.md5(body).digest()).decode():
            return self.reply(400)
        if 'gzip' in self.headers.get('Content-Encoding', ''):
            body = gzip.decompress(body)
        message = json.loads(body.decode('utf-8-sig'))
        destination = (message.get('DistributionList') or {}).get('Destination')
        if destination not in self.server.lists:
            return self.reply(403)
        for report in message.get('TwelveLeads') or []:
            n = len([f for f in os.listdir(self.server.store) if f.endswith('.json')]) + 1
            name = os.path.basename(report.get('FileName') or 'report')
            with open(os.path.join(self.server.store, '%d.%s' % (n, name)), 'wb') as f:
                f.write(base64.b64decode(report.get('TwelveLeadAsString') or ''))
            with open(os.path.join(self.server.store, '%d.json' % n), 'w') as f:
                json.dump({'Patient': message.get('Patient'), 'DistributionList': destination, 'FileName': name}, f)
        self.reply(200)

    def log_message(self, fmt, *args):
        sys.stderr.write('%s\n' % (fmt % args))


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument('--store', required=True)
    ap.add_argument('--port', type=int, default=0)
    ap.add_argument('--users', default='medic:medic')
    ap.add_argument('--lists', default='Cardiology;Emergency')
    args = ap.parse_args()
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Service)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(os.path.join(TLS, 'localhost.crt'), os.path.join(TLS, 'localhost.key'))
    server.socket = context.wrap_socket(server.socket, server_side=True)
    server.users = dict(u.split(':', 1) for u in args.users.split(',') if ':' in u)
    server.lists = [l for l in args.lists.split(';') if l]
    server.store = args.store
    os.makedirs(args.store, exist_ok=True)
    print('PORT %d' % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
