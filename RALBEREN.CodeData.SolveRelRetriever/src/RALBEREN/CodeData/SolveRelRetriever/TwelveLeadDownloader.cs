using System;
using System.IO;
using System.Threading;
using log4net;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Utils;
using SolveRel.Communications.RALBERENModem;

namespace RALBEREN.CodeData.SolveRelRetriever
{
    /// <summary>
    /// Takes 12-lead reports from a patient monitor until stopped: from a serial (Bluetooth) port
    /// through the modem receiver, or from the files that appear in a folder. Each report is put
    /// into the destination folder and handed to the file listeners, on the thread that called
    /// Start (as the receiver's COM server posted to its window).
    /// </summary>
    public sealed class TwelveLeadDownloader : ErrorNotifier
    {
        private const int FILE_SETTLE_CHECKS = 50;
        private const int FILE_SETTLE_MILLISECONDS = 200;

        private FileHandler fileHandler;
        private CompletionHandler completionHandler;
        private SynchronizationContext context;
        private ManagedReceiver receiver;
        private FileSystemWatcher watcher;

        public TwelveLeadDownloader(ILog log) : base(log)
        {
        }

        public void AddFileListener(FileHandler handler)
        {
            fileHandler += handler;
        }

        public void AddCompletionListener(CompletionHandler handler)
        {
            completionHandler += handler;
        }

        /// <summary>Keeps receiving reports on serial port COM&lt;port&gt; at the given baud rate into folder.</summary>
        public void Start(int port, int baud, string folder)
        {
            Stop();
            context = SynchronizationContext.Current ?? new SynchronizationContext();
            var modem = new ManagedReceiver { ReceiveFolder = folder };
            modem.StatusUpdate += (received, size) => Post(() => OnProgress(size > 0 ? (int)(100L * received / size) : 0));
            modem.FatalError += (error, unused) => Post(() => OnMessage(Resources.OperationTimedOut));
            modem.ReceiveComplete += (waiting, size) =>
            {
                while (modem.GetNextFile() == 0)
                {
                    string file = modem.CurrentFile;
                    Post(() => Deliver(file));
                }
            };
            if (modem.StartReceiver(port, baud, 0, 0) != 0)
                throw new IOException(string.Format(Resources.BluetoothPortCreationError, "COM" + port));
            receiver = modem;
        }

        /// <summary>Picks up each new file matching pattern in path, copying it into folder.</summary>
        public void Start(string path, string pattern, string folder)
        {
            Stop();
            context = SynchronizationContext.Current ?? new SynchronizationContext();
            watcher = new FileSystemWatcher(path, string.IsNullOrEmpty(pattern) ? "*" : pattern);
            FileSystemEventHandler onFile = (sender, e) => ThreadPool.QueueUserWorkItem(unused => PickUp(e.FullPath, folder));
            watcher.Created += onFile;
            watcher.Renamed += (sender, e) => onFile(sender, e);
            watcher.EnableRaisingEvents = true;
        }

        public void Stop()
        {
            if (receiver == null && watcher == null)
                return;
            if (receiver != null)
                receiver.StopReceiver(1);
            if (watcher != null)
                watcher.Dispose();
            receiver = null;
            watcher = null;
            completionHandler?.Invoke();
        }

        /// <summary>Copies a new file once its size has settled (its writer may still be at it), then hands the copy on.</summary>
        private void PickUp(string source, string folder)
        {
            try
            {
                long size = -1;
                for (int check = 0; check < FILE_SETTLE_CHECKS && (size <= 0 || size != new FileInfo(source).Length); check++)
                {
                    size = new FileInfo(source).Length;
                    Thread.Sleep(FILE_SETTLE_MILLISECONDS);
                }
                string copy = SafeFileOperations.GetTempFileName();
                File.Copy(source, copy, true);
                string target = SafeFileOperations.SafeMove(copy, Path.GetFileName(source), folder);
                Post(() => Deliver(target));
            }
            catch (Exception ex)
            {
                Log.Error(source, ex);
            }
        }

        private void Deliver(string file)
        {
            fileHandler?.Invoke(file);
        }

        private void Post(Action action)
        {
            context.Post(unused => action(), null);
        }
    }
}
