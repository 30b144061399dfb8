using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SolveRel.CodeData.Interop.SELDEZAReceiver;

namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// The receiver's COM server face (002's IReceiver and its events) as a managed class, for hosts
    /// without COM. It wires the same chain as Program.SetupReceiver: serial port "COM&lt;n&gt;" to
    /// ZModemParser to RALBERENModemReceiver.
    /// StartReceiver keeps taking files into <see cref="ReceiveFolder"/>: each raises ReceiveComplete
    /// and waits in a queue that GetNextFile takes from into <see cref="CurrentFile"/>. ReceiveFile
    /// takes one file into a folder and returns 0, or the RALBERENModemReceiver.Error that ended it
    /// (<see cref="PortUnavailable"/> when the port cannot be opened). It returns when the receiver has
    /// answered the sender's ZFIN, and ends the link as ZenreZa does without -c: a further file the
    /// device goes on with is cancelled (ZCAN) and its part is not kept.
    /// Events: StatusUpdate(bytes received, file size), ReceiveComplete(files waiting, file size),
    /// Error(RALBERENModemReceiver.Error, 0), FatalError(error, 0) for a timeout or a port that
    /// cannot be opened.
    /// </summary>
    public sealed class ManagedReceiver : IReceiver, _IReceiverEvents_Event
    {
        public const int PortUnavailable = -1;
        private const int RESET_TIMEOUT_MILLISECONDS = 60000;
        private const int SESSION_END_MILLISECONDS = 10000;
        private const int TEARDOWN_PAUSE_MILLISECONDS = 500;

        private readonly Queue<string> _ReceivedFiles = new Queue<string>();
        private readonly object _Lock = new object();
        private SerialPortDriver _SerialPort;
        private RALBERENModemReceiver _ZMReceiver;
        private ManualResetEvent _OneFileDone;
        private ManualResetEvent _SessionEnded;
        private int _OneFileResult;
        private bool _FileTaken;
        private bool _PortFailed;

        public event _IReceiverEvents_ErrorEventHandler Error;
        public event _IReceiverEvents_FatalErrorEventHandler FatalError;
        public event _IReceiverEvents_StatusUpdateEventHandler StatusUpdate;
        public event _IReceiverEvents_ReceiveCompleteEventHandler ReceiveComplete;

        /// <summary>Where StartReceiver puts the files it takes.</summary>
        public string ReceiveFolder { get; set; } = Path.Combine(Path.GetTempPath(), "ZenreZa");

        /// <summary>The file GetNextFile took last.</summary>
        public string CurrentFile { get; private set; }

        public int StartReceiver(int nPort, int nBps, int nLogging, int lHWnd)
        {
            _FileTaken = false;
            return Open(nPort, nBps, ReceiveFolder) ? 0 : PortUnavailable;
        }

        public int StopReceiver(int nInterrupt)
        {
            Close(nInterrupt != 0);
            return 0;
        }

        public int GetNextFile()
        {
            lock (_ReceivedFiles)
            {
                if (_ReceivedFiles.Count == 0)
                    return 1;
                CurrentFile = _ReceivedFiles.Dequeue();
                return 0;
            }
        }

        public void CancelTransfer()
        {
            lock (_Lock)
            {
                if (_ZMReceiver != null)
                    _ZMReceiver.Run = false;
                Finish((int)RALBERENModemReceiver.Error.Cancelled);
            }
        }

        public int ReceiveFile(int port, int baud, string directory)
        {
            _FileTaken = false;
            _SessionEnded = new ManualResetEvent(false);
            _OneFileDone = new ManualResetEvent(false);
            if (!Open(port, baud, directory))
                return PortUnavailable;
            _OneFileDone.WaitOne();
            RALBERENModemReceiver receiver = _ZMReceiver;
            if (receiver == null)
                return _OneFileResult;
            // The file is complete at ZEOF; the session ends when the sender's ZFIN is answered. Then
            // ZenreZa's pause before its teardown, cut short when a further file is cancelled.
            if (_FileTaken && _SessionEnded.WaitOne(SESSION_END_MILLISECONDS))
            {
                for (int wait = 0; wait < TEARDOWN_PAUSE_MILLISECONDS && receiver.CurrentState == RALBERENModemReceiver.ReceiverState.Idle; wait += 10)
                    Thread.Sleep(10);
            }
            Close(false);
            return _OneFileResult;
        }

        private bool Open(int port, int baud, string folder)
        {
            lock (_Lock)
            {
                Close(true);
                var parser = new ZModemParser();
                _ZMReceiver = new RALBERENModemReceiver();
                _SerialPort = new SerialPortDriver();
                _SerialPort.BaudRate = baud;
                _SerialPort.DataBits = 8;
                _SerialPort.Parity = DriverParity.None;
                _SerialPort.StopBits = 1.0f;
                _SerialPort.PortName = "COM" + port;

                _SerialPort.DataReceived += parser.AddByte;
                _SerialPort.ErrorEvent += OnPortError;
                parser.DataBlockReceived += _ZMReceiver.DataBlockReceived;
                parser.DataBlockCRCError += _ZMReceiver.DataBlockError;
                parser.FrameHeaderReceived += _ZMReceiver.FrameHeaderReceived;
                parser.FrameHeaderReceived += OnHeaderHandled;
                parser.FrameHeaderCRCError += _ZMReceiver.FrameHeaderError;

                _ZMReceiver.ReceivedFilePath = folder;
                _ZMReceiver.ResetTimeout = RESET_TIMEOUT_MILLISECONDS;
                _ZMReceiver.SendFrameHeader += _SerialPort.TransmitBytes;
                _ZMReceiver.FileReceived += OnFileReceived;
                _ZMReceiver.ErrorReport += OnErrorReport;
                _ZMReceiver.FileReceiveProgress += (received, size) => StatusUpdate?.Invoke((int)received, (int)size);

                _PortFailed = false;
                _ZMReceiver.Run = true;
                parser.RunState = ZModemParser.ParserControl.AutomaticReceiver;
                _SerialPort.Run = true;
                if (_PortFailed)
                    Close(false);
                return !_PortFailed;
            }
        }

        /// <summary>Closes the port; a transfer under way is cancelled (ZCAN) when cancel is set.</summary>
        private void Close(bool cancel)
        {
            lock (_Lock)
            {
                if (_ZMReceiver != null && cancel)
                    _ZMReceiver.Run = false;
                if (_SerialPort != null)
                    _SerialPort.Close();
                if (_ZMReceiver != null)
                    _ZMReceiver.Run = false;
                _SerialPort = null;
                _ZMReceiver = null;
            }
        }

        private void OnPortError(ByteStreamDriver.ErrorCode error)
        {
            if (error != ByteStreamDriver.ErrorCode.BadConfiguration)
                return;
            _PortFailed = true;
            FatalError?.Invoke((int)error, 0);
        }

        /// <summary>Runs after the receiver has handled a header. Once ReceiveFile has its file, any
        /// state but Finishing ends that file's session; a further file after that is cancelled at
        /// once (ZCAN), before any of it is taken.</summary>
        private void OnHeaderHandled(FrameHeader header)
        {
            RALBERENModemReceiver receiver = _ZMReceiver;
            if (!_FileTaken || receiver == null)
                return;
            RALBERENModemReceiver.ReceiverState state = receiver.CurrentState;
            // A further file offered in the same session (ZFILE after the file's ZEOF) ends it too.
            if (state == RALBERENModemReceiver.ReceiverState.NegotiatingFileName)
                _SessionEnded.Set();
            if (_SessionEnded.WaitOne(0) && state != RALBERENModemReceiver.ReceiverState.Idle && state != RALBERENModemReceiver.ReceiverState.Halted)
                receiver.Run = false;
            else if (state != RALBERENModemReceiver.ReceiverState.Finishing)
                _SessionEnded.Set();
        }

        private void OnFileReceived(RALBERENModemReceiver.TransferStats transfer)
        {
            if (_OneFileDone != null && !_OneFileDone.WaitOne(0))
                _FileTaken = true;
            int waiting;
            lock (_ReceivedFiles)
            {
                _ReceivedFiles.Enqueue(transfer.FileName);
                waiting = _ReceivedFiles.Count;
            }
            ReceiveComplete?.Invoke(waiting, transfer.FileSize);
            Finish(0);
        }

        private void OnErrorReport(RALBERENModemReceiver.Error code, string message, int arg1, int arg2)
        {
            if (code != RALBERENModemReceiver.Error.Timeout)
            {
                Error?.Invoke((int)code, 0);
                return;
            }
            FatalError?.Invoke((int)code, 0);
            Finish((int)code);
        }

        /// <summary>Ends a ReceiveFile call that is waiting, with this result.</summary>
        private void Finish(int result)
        {
            ManualResetEvent done = _OneFileDone;
            if (done == null || done.WaitOne(0))
                return;
            _OneFileResult = result;
            done.Set();
        }
    }
}
