/*
 * End-to-end tests that start the ZenreZa receiver through StandIns with command-line style
 * arguments and a sender through StandIns.Defib or DefibWith. Both are pointed at the same port
 * path, and the tests then check received files, console text, the upload summary CSV, per-file
 * logs and status-pipe bytes. xUnit builds a new class instance per test, so each test gets
 * folders from its own pair of NewFolder calls. Two tests exercise SerialPortDriver and
 * ByteStreamLogger directly. ReadTokens splits the raw pipe bytes for the pipe test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using SolveRel.Communications.RALBERENModem;
using Xunit;

namespace SolveRel.Tests
{
    public class ZenreZaTests
    {
        /// <summary>
        /// _in holds the files to send and the port path; _out is passed as -d, and every received
        /// file, summary and log is looked for there.
        /// </summary>
        private readonly string _in = StandIns.NewFolder();
        private readonly string _out = StandIns.NewFolder();

        /// <summary>
        /// The same path goes to the sender and to the receiver's -p, which is how the two sides
        /// are paired.
        /// </summary>
        private string Port { get { return Path.Combine(_in, "COM7"); } }

        [Fact]
        public void OneFileArrivesIntact()
        {
            string sent = StandIns.NewFile(_in, "case1.dat", 25000);
            var defib = StandIns.Defib(Port, sent);
            // Without -c the receiver is awaited with Finish, whereas the continuous-mode tests
            // must Kill it.
            string console = StandIns.Finish(StandIns.ZenreZa(string.Format("-p={0} -d={1}", Port, _out)));

            Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(Path.Combine(_out, "case1.dat")));
            Assert.Contains("File Receive Complete", console);
            Assert.Contains("SENT case1.dat", StandIns.Finish(defib));
        }

        [Fact]
        public void ContinuousModeTakesFileAfterFileAndDiagnosticModeLogsEach()
        {
            // 10240 bytes is exactly ten 1024-byte blocks, so the last write starts at 10240 -
            // 1024 = 9216, the position the log assertion checks; the 3-byte file gives a tiny
            // transfer.
            string first = StandIns.NewFile(_in, "first.dat", 10240), second = StandIns.NewFile(_in, "second.dat", 3);
            var defib = StandIns.Defib(Port, first, second);
            var zenreza = StandIns.ZenreZa(string.Format("-c -x -p={0} -d={1}", Port, _out));
            // The sender is waited for first, so both files are in before the still-running
            // receiver is killed.
            StandIns.Finish(defib);
            zenreza.Kill();

            Assert.Equal(File.ReadAllBytes(first), File.ReadAllBytes(Path.Combine(_out, "first.dat")));
            Assert.Equal(File.ReadAllBytes(second), File.ReadAllBytes(Path.Combine(_out, "second.dat")));
            string[] csv = File.ReadAllLines(Path.Combine(_out, "RALBERENModemUploadSummaries.csv"));
            Assert.StartsWith("FileName,FileSize,", csv[0]);
            Assert.StartsWith(Path.Combine(_out, "first.dat") + ",10240,", csv[1]);
            // A data row has 19 comma-separated fields, and field 5 must parse to a non-zero
            // number.
            Assert.Equal(19, csv[1].Split(',').Length);
            Assert.NotEqual(0.0, double.Parse(csv[1].Split(',')[5]));
            Assert.Contains("Writing 1024 bytes to file position 9216", File.ReadAllText(Path.Combine(_out, "first.dat.zollmodemlog")));
            Assert.True(File.Exists(Path.Combine(_out, "second.dat.zollmodemlog")));
        }

        /// <summary>A name already in the folder is skipped and its session ended; a stalled upload's timeout row names it.</summary>
        [Fact]
        public void ContinuousModeGoesOnAfterASkipAndReportsTheStalledFile()
        {
            // Written before the receiver starts, so dup.dat already exists in _out when the
            // sender offers it.
            File.WriteAllText(Path.Combine(_out, "dup.dat"), "kept");
            string dup = StandIns.NewFile(_in, "dup.dat", 100), next = StandIns.NewFile(_in, "next.dat", 200), stalled = StandIns.NewFile(_in, "stalled.dat", 5000);
            // Of the three files only stalled.dat, at 5000 bytes, is larger than the 2048 given to
            // --stall, so it is the one that stalls.
            var defib = StandIns.DefibWith("--timeout 90 --stall 2048", Port, dup, next, stalled);
            var zenreza = StandIns.ZenreZa(string.Format("-c -x -s -p={0} -d={1}", Port, _out));
            string summary = Path.Combine(_out, "RALBERENModemUploadSummaries.csv");
            // Polls every 200 ms for up to 100 seconds until the summary has more than two lines:
            // the header plus rows for next.dat and stalled.dat. Skipped dup.dat is expected to
            // add no row.
            for (DateTime end = DateTime.Now.AddSeconds(100); DateTime.Now < end && !(File.Exists(summary) && File.ReadAllLines(summary).Length > 2); )
                System.Threading.Thread.Sleep(200);
            zenreza.Kill();
            defib.Kill();

            Assert.Equal("kept", File.ReadAllText(Path.Combine(_out, "dup.dat")));
            Assert.Equal(File.ReadAllBytes(next), File.ReadAllBytes(Path.Combine(_out, "next.dat")));
            string[] rows = File.ReadAllLines(summary);
            Assert.StartsWith(Path.Combine(_out, "next.dat") + ",200,", rows[1]);
            // The stalled row still shows the full size of 5000 even though the sender stalls at
            // 2048.
            Assert.StartsWith(Path.Combine(_out, "stalled.dat") + ",5000,", rows[2]);
            Assert.Equal("1", rows[2].Split(',')[7]);
        }

        /// <summary>A batch sender: both files in one session, file info with date and mode, 32-bit frames.</summary>
        [Fact]
        public void BatchSenderWithDatesAnd32BitFramesDeliversEveryFileCleanly()
        {
            string first = StandIns.NewFile(_in, "first.dat", 25000), second = StandIns.NewFile(_in, "second.dat", 3000);
            var defib = StandIns.DefibWith("--timeout 10 --sz", Port, first, second);
            var zenreza = StandIns.ZenreZa(string.Format("-c -x -p={0} -d={1}", Port, _out));
            // Finish returns the sender's output, which must report the second file as sent.
            string sent = StandIns.Finish(defib);
            zenreza.Kill();

            Assert.Contains("SENT second.dat", sent);
            Assert.Equal(File.ReadAllBytes(first), File.ReadAllBytes(Path.Combine(_out, "first.dat")));
            Assert.Equal(File.ReadAllBytes(second), File.ReadAllBytes(Path.Combine(_out, "second.dat")));
            string[] rows = File.ReadAllLines(Path.Combine(_out, "RALBERENModemUploadSummaries.csv"));
            // Skip(1) drops the header; field 10 must read 0 in both data rows, one per file.
            Assert.Equal(new[] { "0", "0" }, rows.Skip(1).Select(r => r.Split(',')[10]));
        }

        [Fact]
        public void SerialDriverTakesAnyStopBitsAndKeepsItsPortWhenRunIsSetAgain()
        {
            var defib = StandIns.Defib(Port, StandIns.NewFile(_in, "x.dat", 10));
            var driver = new SerialPortDriver { PortName = Port };
            int received = 0;
            // The handler may run off the test thread, so the count is bumped with Interlocked
            // rather than ++.
            driver.DataReceived += b => System.Threading.Interlocked.Increment(ref received);
            // A stop-bit count of 0 must still let data through.
            driver.StopBits = 0f;
            driver.BaudRate = 115200;
            driver.Run = true;
            // Setting Run a second time must leave the port working; bytes still have to arrive
            // afterwards.
            driver.Run = true;
            // The driver gets 1.5 seconds to read. Only a non-zero count is checked, not the
            // bytes.
            System.Threading.Thread.Sleep(1500);
            driver.Close();
            defib.Kill();
            Assert.NotEqual(0, received);
        }

        [Fact]
        public void StatusPipeGetsTheTokensInOrder()
        {
            string sent = StandIns.NewFile(_in, "piped.dat", 5000);
            // A GUID suffix gives each run its own pipe name, so servers from other runs cannot
            // clash.
            string pipeName = "zenreza" + Guid.NewGuid().ToString("N");
            using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In))
            {
                // The wait starts before the receiver is launched, so its connect cannot be
                // missed; Wait caps it at 10 seconds.
                Task connected = server.WaitForConnectionAsync();
                var defib = StandIns.Defib(Port, sent);
                var zenreza = StandIns.ZenreZa(string.Format("-s -n={0} -p={1} -d={2}", pipeName, Port, _out));
                connected.Wait(10000);
                var received = new MemoryStream();
                // CopyTo reads until the receiver closes its end, so it holds every token from the
                // whole session.
                server.CopyTo(received);
                StandIns.Finish(zenreza);

                var tokens = ReadTokens(received.ToArray(), Path.Combine(_out, "piped.dat"));
                // Tokens must open with 1, whose path is checked inside ReadTokens, then 2, whose
                // four bytes read 5000 as a UInt32.
                Assert.Equal(new byte[] { 1, 2 }, tokens.Take(2).Select(t => t.Key));
                Assert.Equal(5000u, BitConverter.ToUInt32(tokens[1].Value, 0));
                Assert.Equal(4, tokens.Last().Key);
                // Next to last must be 3; ToUInt32 reads only the first four of its eight payload
                // bytes, which must also be 5000.
                var last = tokens[tokens.Count - 2];
                Assert.Equal(3, last.Key);
                Assert.Equal(5000u, BitConverter.ToUInt32(last.Value, 0));
                StandIns.Finish(defib);
            }
        }

        [Fact]
        public void MissingPortSendsToken5()
        {
            string pipeName = "zenreza" + Guid.NewGuid().ToString("N");
            using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In))
            {
                Task connected = server.WaitForConnectionAsync();
                // The -p path points at a name in _in that no test creates, so the port cannot be
                // opened.
                var zenreza = StandIns.ZenreZa(string.Format("-n={0} -p={1} -d={2}", pipeName, Path.Combine(_in, "nothing"), _out));
                connected.Wait(10000);
                Assert.Equal(5, server.ReadByte());
                // Closing the server ends the program: its next heartbeat finds the pipe gone.
                server.Dispose();
                StandIns.Finish(zenreza);
            }
        }

        [Fact]
        public void BadBaudRatePrintsHelpAndReceivesNothing()
        {
            string sent = StandIns.NewFile(_in, "never.dat", 100);
            var defib = StandIns.Defib(Port, sent);
            // 1234 is refused as a baud rate. The receiver must print usage and leave _out with no
            // files at all, not even a summary.
            string console = StandIns.Finish(StandIns.ZenreZa(string.Format("-b=1234 -p={0} -d={1}", Port, _out)));
            defib.Kill();

            Assert.Contains("Usage:", console);
            Assert.Empty(Directory.GetFiles(_out));
        }

        [Fact]
        public void ByteStreamLoggerReadsBackWhatItLogged()
        {
            using (var logger = new ByteStreamLogger(_out, "bytes.log"))
            {
                logger.LogByte(ByteStreamLogger.TokenTag.SendByte, 0x2A);
                logger.LogString("ZRINIT sent");
                logger.LogByte(ByteStreamLogger.TokenTag.ReceiveByte, 0x18);
            }
            // A logger opened again on the file adds to it, and logs on after the clock is set back.
            using (var again = new ByteStreamLogger(_out, "bytes.log"))
            {
                // Reflection moves the private _CheckpointTime an hour ahead, so the current time
                // now lies before the last checkpoint.
                typeof(ByteStreamLogger).GetField("_CheckpointTime", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(again, DateTime.Now.AddHours(1));
                again.LogString("ZFIN sent");
            }
            var reader = new ByteStreamLogger(true);
            // The progress callback returns true on every call.
            reader.ParseExistingLogfile(Path.Combine(_out, "bytes.log"), percent => true);

            // Bytes come back split by the TokenTag they were logged with. Strings from both
            // logger sessions appear in write order.
            Assert.Equal(new byte[] { 0x2A }, reader.ParsedSentBytes.Select(b => b.Value));
            Assert.Equal(new byte[] { 0x18 }, reader.ParsedReceivedBytes.Select(b => b.Value));
            Assert.Equal(new[] { "ZRINIT sent", "ZFIN sent" }, reader.ParsedStrings.Select(l => l.Value));
        }

        /// <summary>Splits the status pipe's bytes into (token, payload), leaving out heartbeats.</summary>
        private static List<KeyValuePair<byte, byte[]>> ReadTokens(byte[] bytes, string path)
        {
            // Payload length per token: 1 carries one byte per path character, 2 carries four, 3
            // carries eight, the rest none. A byte missing from the table makes the indexer throw
            // and fails the test.
            var sizes = new Dictionary<byte, int> { { 1, path.Length }, { 2, 4 }, { 3, 8 }, { 4, 0 }, { 5, 0 }, { 6, 0 }, { 0xFF, 0 } };
            var tokens = new List<KeyValuePair<byte, byte[]>>();
            for (int i = 0; i < bytes.Length; )
            {
                byte token = bytes[i++];
                // Skip and Take clip at the buffer's end, so a cut-off final payload comes back
                // short instead of throwing.
                byte[] payload = bytes.Skip(i).Take(sizes[token]).ToArray();
                i += payload.Length;
                // ASCII decoding means the path must match byte for byte.
                if (token == 1)
                    Assert.Equal(path, Encoding.ASCII.GetString(payload));
                // 0xFF bytes are still consumed, keeping the index aligned, but are not returned.
                if (token != 0xFF)
                    tokens.Add(new KeyValuePair<byte, byte[]>(token, payload));
            }
            return tokens;
        }
    }
}
