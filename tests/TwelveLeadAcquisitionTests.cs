/*
 * Tests the 12-lead acquisition path: a TwelveLeadDownloader fed from a serial link or a watched
 * folder, and a BluetoothTransfer that reads a single file. It also covers Control12LeadSubmission
 * building a report and TwelveLeadFileManager's on-disk store. The serial tests start a
 * StandIns.Defib process that serves files on a link named COM<n> in the working folder. They stop
 * the downloader and finish that process in finally blocks, so a failed wait leaves neither
 * running. Waits poll through WaitFor instead of using fixed sleeps. The collection attribute
 * makes xUnit run these tests one after another with the other classes that share machine
 * settings, such as the report folder.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using log4net;
using RALBEREN.CodeData.Parser;
using RALBEREN.CodeData.SolveRelRetriever;
using RALBEREN.CodeData.Transfer;
using Xunit;

namespace SolveRel.Tests
{
    /// <summary>12-lead reports from a monitor over a serial port or a folder, and the folder they are kept in.</summary>
    [Collection("Machine settings")]
    public class TwelveLeadAcquisitionTests
    {
        /// <summary>
        /// One logger is shared by every downloader these tests create.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(TwelveLeadAcquisitionTests));
        private readonly string _in = StandIns.NewFolder();
        private readonly string _out = StandIns.NewFolder();

        /// <summary>The receiver opens port n as "COM&lt;n&gt;" in the working folder: the defib stand-in links its pty there.</summary>
        private static string PortLink(int port)
        {
            return Path.Combine(Directory.GetCurrentDirectory(), "COM" + port);
        }

        /// <summary>
        /// Polls value every 50 ms until done accepts it or the time runs out, and returns a fresh
        /// read either way. A timeout therefore shows up as a failed assertion on the returned
        /// value, not as an exception.
        /// </summary>
        private static T WaitFor<T>(Func<T> value, Func<T, bool> done, int seconds = 60)
        {
            for (var end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(50))
            {
                if (done(value()))
                    break;
            }
            return value();
        }

        [Fact]
        public void DownloaderOnAPortDeliversEachFile()
        {
            // The two files have different sizes, 5000 and 300 bytes, so the content check on the
            // last delivered file also confirms which file arrived last.
            string first = StandIns.NewFile(_in, "12lead-1.dat", 5000), second = StandIns.NewFile(_in, "12lead-2.dat", 300);
            var delivered = new ConcurrentQueue<string>();
            var downloader = new TwelveLeadDownloader(Log);
            // The listener may be called off the test thread, which is why a ConcurrentQueue
            // collects the delivered paths.
            downloader.AddFileListener(delivered.Enqueue);
            // The device process is started before Start, so the COM93 link already exists when
            // the downloader opens port 93.
            var defib = StandIns.Defib(PortLink(93), first, second);
            downloader.Start(93, 115200, _out);
            try
            {
                // Waits up to 60 seconds for both files. The returned value is ignored because the
                // assertions below inspect the queue directly.
                WaitFor(() => delivered.Count, n => n == 2);
            }
            finally
            {
                downloader.Stop();
                StandIns.Finish(defib);
            }
            // Files must arrive in the order the device sent them and keep their names.
            Assert.Equal(new[] { "12lead-1.dat", "12lead-2.dat" }, delivered.Select(Path.GetFileName));
            Assert.Equal(File.ReadAllBytes(second), File.ReadAllBytes(delivered.Last()));
        }

        [Fact]
        public void DownloaderOnAFolderPicksUpNewFiles()
        {
            var delivered = new ConcurrentQueue<string>();
            var downloader = new TwelveLeadDownloader(Log);
            downloader.AddFileListener(delivered.Enqueue);
            // In folder mode the downloader watches _in for *.xml files and delivers each match
            // under _out with the same name.
            downloader.Start(_in, "*.xml", _out);
            try
            {
                // ignored.txt does not match the pattern, so it must never be delivered.
                File.WriteAllText(Path.Combine(_in, "ignored.txt"), "not a report");
                File.WriteAllText(Path.Combine(_in, "report.xml"), "<ecg/>");
                WaitFor(() => delivered.Count, n => n > 0, 20);
                // The extra half second gives a late delivery of ignored.txt, or a duplicate, time
                // to appear before Single checks for exactly one file.
                Thread.Sleep(500);
            }
            finally
            {
                downloader.Stop();
            }
            Assert.Equal(Path.Combine(_out, "report.xml"), delivered.Single());
            Assert.Equal("<ecg/>", File.ReadAllText(delivered.Single()));
        }

        /// <summary>One file a read: the device's next one is cancelled, so it knows that file was not taken.</summary>
        [Fact]
        public void BluetoothTransferReadsOneFileAndCancelsTheNext()
        {
            // A 12000-byte file is followed by a 300-byte one, and only the first should end up in
            // target.
            string sent = StandIns.NewFile(_in, "case.dat", 12000), next = StandIns.NewFile(_in, "next.dat", 300);
            int progress = 0;
            var transfer = new BluetoothTransfer { Port = 94, Baud = 115200 };
            // Keeps the highest progress value seen, so a late lower report cannot reduce it. A
            // completed read must reach 100.
            transfer.Progress += p => progress = Math.Max(progress, p);
            var defib = StandIns.Defib(PortLink(94), sent, next);
            string target = Path.Combine(_out, "received.tmp");
            DateTime start = DateTime.Now;
            // Read blocks until one file has been taken. The ten-second bound checks that it
            // returns then, without waiting for the device's next file.
            transfer.Read(target);
            Assert.True(DateTime.Now - start < TimeSpan.FromSeconds(10));
            // Finish returns the device process's output, which records what it sent and what was
            // cancelled.
            string device = StandIns.Finish(defib);

            Assert.Equal(File.ReadAllBytes(sent), File.ReadAllBytes(target));
            Assert.Equal(100, progress);
            Assert.Contains("SENT case.dat", device);
            Assert.Contains("CANCELLED next.dat", device);
        }

        [Fact]
        public void ReportWhoseFileIsGoneFailsInsteadOfWaitingForIt()
        {
            // CreateTwelveLeadInfo is a non-public instance method, so it is reached through
            // reflection.
            var create = typeof(Control12LeadSubmission).GetMethod("CreateTwelveLeadInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            var gone = new TwelveLeadFile { FilePath = Path.Combine(_out, "gone.dat"), Device = DefibType.XSeries };
            var control = new Control12LeadSubmission();
            // The call runs on a worker so that waiting forever for the file cannot hang the test.
            // Wait(5000) either rethrows the call's exception inside an AggregateException, which
            // ThrowsAny accepts, or returns false after 5 s, which fails the assertion.
            var call = System.Threading.Tasks.Task.Run(() => create.Invoke(control, new object[] { gone }));
            Assert.ThrowsAny<Exception>(() => call.Wait(5000));
        }

        [Fact]
        public void BluetoothTransferWithoutAPortFails()
        {
            var transfer = new BluetoothTransfer { Port = 95, Baud = 115200 };
            // Nothing links COM95, so opening the port fails with an IOException.
            Assert.Throws<IOException>(() => transfer.Read(Path.Combine(_out, "never.tmp")));
        }

        [Fact]
        public void FileManagerNamesListsAndDeletes()
        {
            // CreateFilePath names a new file in the manager's folder for the given device type,
            // and ReadAll later reports XSeries back for that file.
            string path = TwelveLeadFileManager.CreateFilePath(DefibType.XSeries);
            File.WriteAllText(path, "report");
            string empty = TwelveLeadFileManager.CreateFilePath(DefibType.ESeries);
            // This empty report is the one CleanUp is expected to remove.
            File.WriteAllText(empty, string.Empty);

            var listed = TwelveLeadFileManager.ReadAll().Single(f => f.FilePath == path);
            Assert.Equal(DefibType.XSeries, listed.Device);
            // A freshly written report is listed with status New.
            Assert.Equal(FileStatus.New, listed.Status);
            TwelveLeadFileManager.CleanUp();
            Assert.False(File.Exists(empty));
            TwelveLeadFileManager.Delete(new[] { listed });
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void ControlLoadListsTheReportsInTheFolder()
        {
            // The shared report folder is emptied first so that the grid's row count reflects only
            // the file written next.
            foreach (string old in Directory.GetFiles(TwelveLeadFileManager.FolderPath))
                File.Delete(old);
            File.WriteAllText(TwelveLeadFileManager.CreateFilePath(DefibType.PCRSeries5), "report");
            using (var form = new Form())
            {
                var control = new Control12LeadSubmission();
                form.Controls.Add(control);
                // Showing the form runs the control's load, which fills the grid from the report
                // folder.
                form.Show();
                var grid = Ui.Field<DataGridView>(control, "m_twelveLeadGridView");
                Assert.Equal(1, grid.Rows.Count);
                Ui.Click(control, "m_btnSelectAll");
                // Select all followed by Clear removes the reports from the grid and also deletes
                // them from disk, as the folder check after the form closes shows.
                Ui.Click(control, "m_btnClear");
                Assert.Equal(0, grid.Rows.Count);
            }
            Assert.Empty(Directory.GetFiles(TwelveLeadFileManager.FolderPath));
        }
    }
}
