/*
 * Exercises the device transfer library's clients against an X Series device process started for
 * each test. That process serves a folder holding a two-case catalog, the XML for C1 and a
 * 70000-byte audio file for C1. Clients come from DeviceClientFactory for HTTP or Bluetooth, or
 * from Internal, which builds the library's internal types by reflection. Results are read by
 * blocking on the returned tasks. Other tests check the library's TCP and compression helpers and
 * the Bluetooth stack's discovery, pairing and serial port hand-out, all steered through
 * environment variables.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Text;
using BluetoothSDK;
using RALBEREN.CodeData.Defibrillator.Communications.Shared;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Enums;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Factories;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Interfaces;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>006's clients against the X Series device stand-in, and 001 against the Bluetooth stand-in.</summary>
    public class XSeriesDeviceTests : IDisposable
    {
        /// <summary>
        /// C1 is a past case with audio, a UTC start time with milliseconds, and an end time with a
        /// +02:00 offset. C2 is current and has no end time, so null dates and both statuses get
        /// parsed.
        /// </summary>
        internal const string Catalog = @"[
 {""CaseId"":""C1"",""Filename"":""case1.xml"",""AudioAvailable"":true,""NumOf12Leads"":2,""NumOfShocks"":1,
  ""StartTime"":""2026-03-01T10:15:30.250Z"",""EndTime"":""2026-03-01T10:45:00+02:00"",""UploadTime"":null,""Status"":""past""},
 {""CaseId"":""C2"",""Filename"":""case2.xml"",""AudioAvailable"":false,""NumOf12Leads"":0,""NumOfShocks"":0,
  ""StartTime"":""2026-03-02T08:00:00.000Z"",""EndTime"":null,""UploadTime"":null,""Status"":""current""}]";

        private readonly string _folder = StandIns.NewFolder();
        private readonly Process _device;
        private readonly int _port;

        public XSeriesDeviceTests()
        {
            File.WriteAllText(Path.Combine(_folder, "catalog.json"), Catalog);
            File.WriteAllText(Path.Combine(_folder, "case1.xml"), "<case id=\"C1\" />");
            StandIns.NewFile(_folder, "C1.zav", 70000);
            // XSeries returns the port the device listens on through _port.
            _device = StandIns.XSeries(_folder, out _port);
        }

        public void Dispose()
        {
            _device.Kill();
        }

        /// <summary>
        /// A new HTTP DeviceInfo is built on each use, pointing at the device on the loopback
        /// address.
        /// </summary>
        private DeviceInfo Http { get { return new DeviceInfo { Name = "X", Address = "127.0.0.1:" + _port, DeviceCommunicationType = DeviceCommunicationType.Http }; } }

        [Fact]
        public void WebClientListsCasesAndDownloadsCaseAndAudio()
        {
            using (var client = new DeviceClientFactory().CreateDeviceClient(Http))
            {
                // .Result blocks until the task completes. A failure surfaces as an
                // AggregateException.
                var cases = client.GetAvailableCases().Result;
                Assert.Equal(new[] { "C1", "C2" }, cases.Select(c => c.CaseId));
                Assert.Equal(new DateTime(2026, 3, 1, 10, 15, 30, 250, DateTimeKind.Utc), cases[0].StartTime.Value.ToUniversalTime());
                // 10:45 at +02:00 is 08:45 UTC, so the parser must honour the offset rather than
                // drop it.
                Assert.Equal(new DateTime(2026, 3, 1, 8, 45, 0, DateTimeKind.Utc), cases[0].EndTime.Value.ToUniversalTime());
                Assert.Equal(CaseStatus.past, cases[0].Status);
                Assert.Equal(CaseStatus.current, cases[1].Status);
                Assert.Equal(2, cases[0].NumOf12Leads);

                var file = client.GetCase("C1").Result;
                Assert.Equal("<case id=\"C1\" />", new StreamReader(file.FileStream).ReadToEnd());
                var audio = client.GetCaseAudio("C1").Result;
                string saved = Path.Combine(_folder, "saved.zav");
                using (var output = File.Create(saved))
                    audio.FileStream.CopyTo(output);
                Assert.Equal(File.ReadAllBytes(Path.Combine(_folder, "C1.zav")), File.ReadAllBytes(saved));
            }
        }

        /// <summary>
        /// Answers every request with 200 and the body {} and records each request's URI. This
        /// shows which scheme a client used without sending anything over the network.
        /// </summary>
        private class RecordingHandler : HttpMessageHandler
        {
            public readonly System.Collections.Generic.List<Uri> Requests = new System.Collections.Generic.List<Uri>();

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken token)
            {
                Requests.Add(request.RequestUri);
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent("{}") });
            }
        }

        private static object Internal(string type, params object[] args)
        {
            // Creates a type from the library's assembly by its full name, allowing non-public
            // constructors, and passes the given arguments.
            return Activator.CreateInstance(typeof(DeviceInfo).Assembly.GetType(type), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public, null, args, null);
        }

        [Fact]
        public void TlsClientAsksOverHttpsAndKeepsAnInjectedClient()
        {
            // The client is built through its internal constructor with the flag argument set to
            // true, without going through the factory.
            var client = (IDisposable)Internal("RALBEREN.CodeData.Defibrillator.Communications.Transfer.Clients.XSeriesWebClient", "127.0.0.1:" + _port, true, "", "");
            var handler = new RecordingHandler();
            // Setting the non-public HttpClient property routes every request through
            // RecordingHandler. The client must use this injected instance rather than creating
            // its own.
            client.GetType().GetProperty("HttpClient", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(client, new HttpClient(handler));
            var device = (IDeviceClient)client;
            // {} parses to no cases, and GetCase hands back the response body as the file.
            Assert.Empty(device.GetAvailableCases().Result);
            Assert.Equal("{}", new StreamReader(device.GetCase("C1").Result.FileStream).ReadToEnd());
            // Both requests, the catalog and the case, must have gone over https.
            Assert.Equal(new[] { "https", "https" }, handler.Requests.Select(u => u.Scheme));
        }

        [Fact]
        public void HelpersReleaseTheirPortAndCompressedStreamsStayReadable()
        {
            // Both helpers receive the same socket. The second can only get the first one's
            // listening port back if Dispose released it.
            using (var piped = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
            {
                const string helper = "RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers.TCPHelper";
                var first = (IDisposable)Internal(helper, piped);
                int port = ((IPEndPoint)first.GetType().GetProperty("ListeningPoint").GetValue(first)).Port;
                first.Dispose();
                var second = (IDisposable)Internal(helper, piped);
                Assert.Equal(port, ((IPEndPoint)second.GetType().GetProperty("ListeningPoint").GetValue(second)).Port);
                second.Dispose();
            }

            var compression = typeof(DeviceInfo).Assembly.GetType("RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers.CompressionHelper");
            // Compresses and then decompresses. Position is reset to 0 so decompression starts at
            // the first compressed byte, wherever compression left the stream.
            var packed = (MemoryStream)compression.GetMethod("CompressStream").Invoke(null, new object[] { new MemoryStream(Encoding.UTF8.GetBytes("<case />")) });
            packed.Position = 0;
            var unpacked = (MemoryStream)compression.GetMethod("DecompressStream").Invoke(null, new object[] { packed });
            Assert.Equal("<case />", Encoding.UTF8.GetString(unpacked.ToArray()));
        }

        [Fact]
        public void WrongPasswordIsAnUnsuccessfulTransfer()
        {
            // This factory overload takes a user name and password, and the wrong password makes
            // the task fail.
            using (var client = new DeviceClientFactory().CreateDeviceClient(Http, "admin", "wrong"))
            {
                // Blocking with .Result wraps the task's exception in an AggregateException, and
                // the inner exception must be the library's UnsuccessfulTransferException.
                var e = Assert.Throws<AggregateException>(() => client.GetAvailableCases().Result);
                Assert.IsType<UnsuccessfulTransferException>(e.InnerException);
            }
        }

        [Fact]
        public void BluetoothClientReachesTheDeviceOverItsLink()
        {
            // BLUETOOTH_LINK points the Bluetooth client at the device's TCP port, so a Bluetooth
            // address reaches the same device process.
            Environment.SetEnvironmentVariable("BLUETOOTH_LINK", "127.0.0.1:" + _port);
            var device = new DeviceInfo { Name = "X", Address = "00:12:34:56:78:9A", DeviceCommunicationType = DeviceCommunicationType.Bluetooth };
            using (var client = new DeviceClientFactory().CreateDeviceClient(device))
            {
                Assert.Equal(2, client.GetAvailableCases().Result.Count);
                // The length 70000 matches the C1.zav file written in the constructor.
                Assert.Equal(70000, client.GetCaseAudio("C1").Result.FileStream.Length);
            }
        }

        [Fact]
        public void BluetoothStackDiscoversPairsAndHandsOutAPort()
        {
            // BLUETOOTH_DEVICES lists name=address pairs separated by ';'. BLUETOOTH_PORT gives
            // the number used in the serial port's name.
            Environment.SetEnvironmentVariable("BLUETOOTH_DEVICES", "RALBEREN E Series=00:12:34:56:78:9A;Phone=01:02:03:04:05:06");
            Environment.SetEnvironmentVariable("BLUETOOTH_PORT", "12");
            // Discovery must run before the GetFirstDevice/GetNextDevice walk. That walk refills
            // one BTDEVICE each step and stops at the first result other than BTE_OK.
            Assert.Equal(BTRESULT.BTE_OK, Bluetooth.DeviceDiscovery(1));
            var device = new Bluetooth.BTDEVICE();
            var found = new StringBuilder();
            for (var result = Bluetooth.GetFirstDevice(device); result == BTRESULT.BTE_OK; result = Bluetooth.GetNextDevice(device))
                found.Append(device.Name + "=" + Bluetooth.BTADDR2STR(device.Address) + ";");
            // Devices come back in the order they were listed, and BTADDR2STR gives the
            // colon-separated form of each address.
            Assert.Equal("RALBEREN E Series=00:12:34:56:78:9A;Phone=01:02:03:04:05:06;", found.ToString());

            // This is the first listed device's address as six bytes, in the same order as its
            // text form.
            byte[] address = { 0x00, 0x12, 0x34, 0x56, 0x78, 0x9A };
            Assert.Equal(BTRESULT.BTE_OK, Bluetooth.QueryCapability(BTCAPABILITY.BTCAP_SUPPORTS_PAIRING));
            Assert.Equal(BTRESULT.BTE_OK, Bluetooth.PairDevice(address, "any"));
            // The buffer has room for a port name such as COM12.
            var port = new StringBuilder(6);
            Assert.Equal(BTRESULT.BTE_OK, Bluetooth.CreateSerialPort(address, port));
            // The port name is "COM" followed by BLUETOOTH_PORT.
            Assert.Equal("COM12", port.ToString());
            Assert.Equal(BTRESULT.BTE_OK, Bluetooth.GetDevice(address, device));
            // After pairing and creating the port, GetDevice reports the device as both paired and
            // connected.
            Assert.True(device.Paired && device.Connected);
            // An address that is not in BLUETOOTH_DEVICES gives BTE_DEVICE_NOT_FOUND.
            Assert.Equal(BTRESULT.BTE_DEVICE_NOT_FOUND, Bluetooth.CreateSerialPort(new byte[6], port));
        }
    }
}
