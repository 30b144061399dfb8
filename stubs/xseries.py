#!/usr/bin/env python3
"""Stand-in for the X Series defibrillator's web API, as 006's XSeriesWebClient speaks it.

Serves on 127.0.0.1 with Basic auth, from a folder you give it:
  catalog.json   the device's case list: [{"CaseId", "Filename", "AudioAvailable", "NumOf12Leads",
                 "NumOfShocks", "StartTime", "EndTime", "UploadTime", "Status"}, ...]
  <Filename>     each case's file (asked for with Accept: application/xml)
  <CaseId>.zav   its audio, named by the zav resource (Accept: application/octet-stream)
  numerics.xml   the numerics
The paths, file names and default credentials are read from 006's Resources.resx, where they are
written once. A client that accepts gzip gets 006's framing: two bytes, then a raw deflate stream.
HTTP/1.1 keep-alive, so a Bluetooth link (stubs/InTheHand.cs, BLUETOOTH_LINK) can carry many requests.

usage: xseries.py --folder DIR [--port N] [--user U] [--password P]
Prints "PORT n" once it listens (--port 0, the default, takes a free port).
"""
import argparse, base64, json, os, sys, zlib
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

RESX = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'RALBEREN.CodeData.Defibrillator.Communications.Transfer',
                    'src', 'Clients', 'Resources.resx')
R = {d.get('name'): d.findtext('value') for d in ET.parse(RESX).getroot().iter('data')}


def deflate_framed(body):
    c = zlib.compressobj(9, zlib.DEFLATED, -15)
    return b'\0\0' + c.compress(body) + c.flush()


class Device(BaseHTTPRequestHandler):
    protocol_version = 'HTTP/1.1'

    def reply(self, status, body=b'', gzip=False):
        if gzip and 'gzip' in self.headers.get('Accept-Encoding', ''):
            body = deflate_framed(body)
            self.send_response(status)
            self.send_header('Content-Encoding', 'gzip')
        else:
            self.send_response(status)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def file(self, name):
        path = os.path.join(self.server.folder, name or '')
        if not name or not os.path.isfile(path):
            return self.reply(404)
        with open(path, 'rb') as f:
            self.reply(200, f.read(), gzip=True)

    def do_GET(self):
        expected = 'Basic ' + base64.b64encode(
            R['usernamePassword'].format(self.server.user, self.server.password).encode()).decode()
        if self.headers.get('Authorization') != expected:
            return self.reply(401)
        url = urlsplit(self.path)
        with open(os.path.join(self.server.folder, 'catalog.json')) as f:
            catalog = json.load(f)
        case_prefix = R['apiCases'] + R['apiAuidLine1'].split('{0}')[0]
        if url.path == R['apiCases']:
            body = json.dumps({R['collection']: {R['items']: catalog}}).encode()
            self.reply(200, body, gzip=True)
        elif url.path.startswith(case_prefix):
            case_id = url.path[len(case_prefix):]
            item = next((c for c in catalog if c.get('CaseId') == case_id), None)
            if item is None:
                return self.reply(404)
            if R['applicationOctetStream'] in self.headers.get('Accept', ''):
                self.file(R['zav'].format(case_id))
            else:
                self.file(item.get('Filename'))
        elif url.path == R['xrxCGI'].format(R['xrxCommand'], R['get_xpm']) and url.query == R['objectOid']:
            self.file('numerics.xml')
        else:
            self.reply(404)

    def log_message(self, fmt, *args):
        sys.stderr.write('%s\n' % (fmt % args))


def main():
    ap = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    ap.add_argument('--folder', required=True)
    ap.add_argument('--port', type=int, default=0)
    ap.add_argument('--user', default=R['defaultUsername'])
    ap.add_argument('--password', default=R['defaultPassword'])
    args = ap.parse_args()
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Device)
    server.folder, server.user, server.password = args.folder, args.user, args.password
    print('PORT %d' % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
