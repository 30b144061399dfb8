using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Threading;


namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// Encapsulate the operation of a ZMODEM file receiver, useful for upload
    /// of files from defibrillators.
    /// </summary>
    public class RALBERENModemReceiver
    {
        // ************************************************************************
        // ************************************************************************
        // ************************************************************************
        #region --- Public Constants & Enumerations ---

        public enum ReceiverState
        {
            /// <summary>
            /// Halted while Run is false. Idle waits for ZRQINIT. FlushAndReposition writes no data
            /// until the sender's ZDATA reaches the requested position.
            /// </summary>
            Halted = 0,
            Idle,
            Initializing,
            NegotiatingFileName,
            ReceivingFileData,
            FlushAndReposition,
            Finishing,
            UploadDiagnostics,
        }// ReceiverState enumeration

        public enum Error
        {
            NoError = 0,
            Timeout,
            DefibTooFarAhead,
            BadDataBlock,
            BadHeaderBlock,
            DefibLongPause,
            ErrorThresholdReached,
            Cancelled,
        }// Error enumeration

        #endregion --- Public Constants & Enumerations ---


        // ************************************************************************
        // ************************************************************************
        // ************************************************************************
        #region  --- Private Constants ---

        //The Packets will contain 1024 bytes of data. therefore the device buffer size constant is 10k (10 packets of Data)
        private const int DEFIB_PACKET_BUFFER_SIZE = 10;
        /// <summary>
        /// ZCRCG and ZCRCQ blocks must carry exactly this many bytes.
        /// </summary>
        private const int DEFIB_PACKET_DATA_SIZE = 1024;
        /// <summary>
        /// Silence longer than this counts as one long pause, weighing four errors in
        /// CommunicationLinkQuality.
        /// </summary>
        private const int LONG_PAUSE_TIMER_MILLISECONDS = 4000;

        #endregion  --- Private Constants ---

        // ************************************************************************
        // ************************************************************************
        // ************************************************************************
        #region --- Public Properties ---

        private string _ReceivedFilePath;
        /// <summary>
        /// Set / Get the local path to which files are received.
        /// </summary>
        public string ReceivedFilePath
        {
            get { return _ReceivedFilePath; }
            set
            {
                Log(String.Format("Setting output path to {0}", value));
                // The folder is created if it is missing. The path field is set only after that
                // succeeds, and creation errors reach the caller.
                _ReceivedFileDirInfo = new DirectoryInfo(value);
                try
                {
                    if (!_ReceivedFileDirInfo.Exists)
                    {
                        Log("Creating output path since it doesn't exist.");
                        _ReceivedFileDirInfo.Create();
                    }
                }
                catch (Exception ex)
                {
                    Log("Couldn't create output path.  Rethrowing exception.");
                    throw ex;
                }
                _ReceivedFilePath = value;
            }// set
        }// ReceivedFilePath

        /// <summary>
        /// File info object initialized with ReceivedFilePath directory.
        /// </summary>
        private DirectoryInfo _ReceivedFileDirInfo;

        /// <summary>
        /// Set / Get the number of milliseconds after which protocol timeout will
        /// occur and the receiver will be reset to idle.
        /// </summary>
        private int _ResetTimeout;
        /// <summary>
        /// Setting this restarts both timers at once, even while idle.
        /// </summary>
        public int ResetTimeout
        {
            get { return _ResetTimeout; }
            set { SetTimeout(value); }
        }// ResetTimeout

        /// <summary>
        /// Set or query the current running status of the server.  If the server 
        /// is set to run, it is set into the IdleState.  When it is running, it 
        /// may also accept files.
        /// </summary>
        private bool _Run;
        /// <summary>
        /// True enters Idle. False sends ZCAN if a transfer is under way, then enters Halted and
        /// closes any open file.
        /// </summary>
        public bool Run
        {
            get { return _Run; }
            set { SetRun(value); }
        }// Run

        /// <summary>
        /// Set when a file-name block is accepted, and cleared on entering Idle or Halted.
        /// </summary>
        private TransferStats _CurrentTransfer;
        /// <summary>
        /// A reference to the TransferStats object which holds statistics about 
        /// the currently running transfer.    When no transfer is occurring, null 
        /// is returned.
        /// </summary>
        public TransferStats CurrentTransfer
        {
            get { return _CurrentTransfer; }
        }

        private List<TransferStats> _PreviousTransfers;
        /// <summary>
        /// An array containing TransferStats is returned for all previous
        /// transfers.    If no previous transfers, the array is returned empty.
        /// </summary>
        public TransferStats[] PreviousTransfers
        {
            // Returns a copy, so callers cannot change the history.
            get { return _PreviousTransfers.ToArray(); }
        }// PreviousTransfers(get)

        public TransferStats LastTransfer
        {
            get
            {
                if (_PreviousTransfers != null && _PreviousTransfers.Count > 0)
                    return _PreviousTransfers[_PreviousTransfers.Count - 1];
                else
                    return null;
            }
        }// LastTransfer (get)

        /// <summary>
        /// MinValue whenever no transfer is under way; set when the file-name block arrives.
        /// </summary>
        private DateTime _CurrentTransferStart = DateTime.MinValue;
        /// <summary>
        /// The start time of last filename ZData packet.
        /// </summary>
        public DateTime CurrentTransferStart
        {
            get { return _CurrentTransferStart; }
        }// CurrentTransferStart (get)



        // ************************************************************************
        // ************************************************************************
        // ************************************************************************
        #region --- Public Utility Class -> TransferStats ---

        /// <summary>
        /// Statistics about a single transfer done with a device.  This includes
        /// elapsed time, estimated time to finish, validated status, etc.
        /// </summary>
        public class TransferStats
        {
            /// <summary>
            /// Good blocks needed per weighted error before the link quality rises above zero.
            /// </summary>
            private const int LINK_QUALITY_ERROR_CONSTANT = 7;


            // Constructors
            public TransferStats(string full_file_path, int file_size, DateTime start_time)
            {
                _FileName = full_file_path;
                _FileSize = file_size;
                _StartTime = start_time;
                _Completed = false;
                _BadDataBlocksReceived = 0;
                _BadHeadersReceived = 0;
                _DefibInitiatedRepositions = 0;
                _DefibLongSilenceCount = 0;
                _FinishTime = DateTime.MinValue;
                _GoodDataBlocksReceived = 0;
                _GoodHeadersReceived = 0;
                _LastError = Error.NoError;
                _ReceivedByteCount = 0;
                _ReceiverInitiatedRepositions = 0;
            }// constructor


            //Properties
            private bool _Completed;
            /// <summary>
            /// Returns true if the transfer was completed, false if not.
            /// </summary>
            public bool Completed
            {
                get { return _Completed; }
                set { _Completed = value; }
            }// Completed (get/set)

            private Error _LastError;
            /// <summary>
            /// Returns the most recent error which occurred during this
            /// transfer.
            /// </summary>
            public Error LastError
            {
                get { return _LastError; }
                set { _LastError = value; }
            }// LastError (get/set)

            private string _FileName;
            /// <summary>
            /// The name of the file being sent or received.
            /// </summary>
            public string FileName
            {
                get { return _FileName; }
                set { _FileName = value; }
            }// FileName (get/set)

            private int _FileSize;
            /// <summary>
            /// Size of the file being sent or received.    The means of determining
            /// filesize varies between host and PC so if this field is not set the
            /// transfer may still succeed.
            /// </summary>
            public int FileSize
            {
                get { return _FileSize; }
                set { _FileSize = value; }
            }// FileSize (get/set)

            private int _ReceivedByteCount;
            /// <summary>
            /// Number of bytes sent or received so far in this transfer.
            /// </summary>
            public int ReceivedByteCount
            {
                get { return _ReceivedByteCount; }
                set { _ReceivedByteCount = value; }
            }// ReceivedByteCount (get/set)

            private DateTime _StartTime;
            /// <summary>
            /// The starting time of this transfer.
            /// </summary>
            public DateTime StartTime
            {
                get { return _StartTime; }
                set { _StartTime = value; }
            }// StartTime (get/set)

            private DateTime _FinishTime;
            /// <summary>
            /// Time transfer was completed successfully.
            /// </summary>
            public DateTime FinishTime
            {
                get { return _FinishTime; }
                set { _FinishTime = value; }
            }// FinishTime (get / set)

            /// <summary>
            /// How many seconds have elapsed since the beginning of the
            /// transfer.    For an incomplete transfer, this will be
            /// continuing until the transfer completes or is canceled.
            /// </summary>
            public double ElapsedTime
            {
                get { return ElapsedTimeSpan.TotalSeconds; }
            }// ElapsedTime (get)

            public TimeSpan ElapsedTimeSpan
            {
                get
                {
                    TimeSpan span;

                    // A completed transfer is measured up to FinishTime. Otherwise the clock keeps
                    // running, even for an abandoned transfer.
                    if (_Completed && _FinishTime > _StartTime)
                        span = _FinishTime - _StartTime;
                    else
                        span = DateTime.Now - _StartTime;

                    return span;
                }
            }// ElapsedTimeSpan (get)

            /// <summary>
            /// Bits Per Second on the transfer.    This is calculated as bytes received 
            /// * 8 / ElapsedTime.    To get byte-per-second this number may be dived by 
            /// eight.    This will begin from transfer start and continue to increase
            /// as long as the transfer is ongoing.
            /// </summary>
            public double EffectiveBitRate
            {
                get
                {
                    double elapsed_time = ElapsedTime;
                    // For example, 10240 bytes in 8 s gives 10240 * 8 / 8 = 10240 bit/s.
                    if (elapsed_time > 0)
                        return (double)_ReceivedByteCount * 8 / elapsed_time;
                    else
                        return (double)0;
                }
            }// EffectiveBitRate (get)

            /// <summary>
            /// Estimated seconds until the transfer is completed, given the effective
            /// bit rate seen so far and the amount of data remaining to be sent.
            /// </summary>
            public double EstimatedTimeToFinish
            {
                get
                {
                    // For example, a FileSize of 20480, 10240 received and a rate of 10240 bit/s
                    // give (20480 - 10240) * 8 / 10240 = 8 s. The result is negative if more bytes
                    // than FileSize were counted.
                    double bytes_remaining = Convert.ToDouble(_FileSize - _ReceivedByteCount) * 8;
                    // bits remaining

                    double rate = EffectiveBitRate;
                    // Below 0.1 bit/s the estimate would blow up or divide by zero, so 0 is
                    // returned.
                    if (rate < 0.1) return 0;

                    double time_to_go = bytes_remaining / rate;

                    return time_to_go;
                }// get
            }// EstimatedTimeToFinish (get)

            /// <summary>
            /// Returns EstimatedTimeToFinish as a timespan value rather
            /// than a double of seconds.
            /// </summary>
            public TimeSpan EstimatedTimeSpanToFinish
            {
                get
                {
                    // Rounded to whole seconds.
                    return new TimeSpan(Convert.ToInt64(EstimatedTimeToFinish) * TimeSpan.TicksPerSecond);
                }// get
            }// EstimatedTimeSpanToFinish (get)

            private int _GoodDataBlocksReceived;
            /// <summary>
            /// A count of the number of datablocks received and correctly CRC-checked.
            /// </summary>
            public int GoodDataBlocksReceived
            {
                get { return _GoodDataBlocksReceived; }
                set { _GoodDataBlocksReceived = value; }
            }// GoodDataBlocksReceived (get / set)

            private int _BadDataBlocksReceived;
            /// <summary>
            /// A count of the number of datablocks received which did not properly 
            /// CRC-check. Only the Device can increment this counter.
            /// </summary>
            public int BadDataBlocksReceived
            {
                get { return _BadDataBlocksReceived; }
                set { _BadDataBlocksReceived = value; }
            }// BadDataBlocksReceived (get/set)

            private int _GoodHeadersReceived;
            /// <summary>
            /// A count of the number of header blocks received with a valid format.
            /// </summary>
            public int GoodHeadersReceived
            {
                get { return _GoodHeadersReceived; }
                set { _GoodHeadersReceived = value; }
            }// GoodHeadersReceived (get/set)

            private int _BadHeadersReceived;
            /// <summary>
            /// A count of the number of header blocks received with a corrupted
            /// or invalid format.
            /// </summary>
            public int BadHeadersReceived
            {
                get { return _BadHeadersReceived; }
                set { _BadHeadersReceived = value; }
            }// BadHeadersReceived (get/set)

            /// <summary>
            /// GoodDataBlocksReceived and GoodHeadersReceived are added together to give
            /// the total count of good blocks.
            /// </summary>
            public int GoodBlocksReceived
            {
                get { return _GoodDataBlocksReceived + _GoodHeadersReceived; }
            }// GoodBlocksReceived (get)

            /// <summary>
            /// BadDataBlocksReceived and BadHeadersReceived are added together to give
            /// a count of all bad / corrupted blocks.
            /// </summary>
            public int BadBlocksReceived
            {
                get { return _BadDataBlocksReceived + _BadHeadersReceived; }
            }// BadBlocksReceived (get)

            private int _ReceiverInitiatedRepositions;
            public int ReceiverInitiatedRepositions
            {
                get { return _ReceiverInitiatedRepositions; }
                set { _ReceiverInitiatedRepositions = value; }
            }

            /// <summary>
            /// The number of times the defibrillator told us it repositioned
            /// to a particular file position.
            /// </summary>
            private int _DefibInitiatedRepositions;
            public int DefibInitiatedRepositions
            {
                get { return _DefibInitiatedRepositions; }
                set { _DefibInitiatedRepositions = value; }
            }

            private int _DefibLongSilenceCount;
            public int DefibLongSilenceCount
            {
                get { return _DefibLongSilenceCount; }
                set { _DefibLongSilenceCount = value; }
            }

            /// <summary>
            /// This computes an over-ariching error based on repositions (from the sender)
            /// and bad blocks received (by the receiver).
            /// </summary>
            public int TotalErrorCount
            {
                get
                {
                    // Receiver-initiated repositions and long silences are not part of this count.
                    return _BadDataBlocksReceived
                        + _BadHeadersReceived
                        + _DefibInitiatedRepositions;
                }// get
            }// TotalErrorCount (get)

            /// <summary>
            /// This calculates a link quality.
            /// </summary>
            public double CommunicationLinkQuality
            {
                get
                {
                    if (GoodBlocksReceived > 0)
                    {
                        // Long silences alone do not lower the quality; with no bad blocks and no
                        // sender repositions it stays at 1.0.
                        if (TotalErrorCount < 1)
                            return 1.0;

                        // Each long silence weighs as four errors. Example: 100 good blocks, 5
                        // errors and 1 long silence give 100 / (4 + 5) = 11.1, so the falloff is 7
                        // / 11.1 = 0.63 and the quality is 0.37.
                        double base_quality = Convert.ToDouble(this.GoodBlocksReceived) / Convert.ToDouble(4 * this.DefibLongSilenceCount + this.TotalErrorCount);
                        double exponential_falloff = Convert.ToDouble(LINK_QUALITY_ERROR_CONSTANT) / (double)base_quality;
                        // Clamped so the quality stays between 0 and 1. Seven or fewer good blocks
                        // per weighted error gives 0.
                        if (exponential_falloff > 0.9999) exponential_falloff = 1.0;
                        if (exponential_falloff < 0.0) exponential_falloff = 0.0;

                        double new_number = 1.0 - exponential_falloff;
                        return new_number;
                    }
                    else
                    {
                        // Before any good block arrives, a single bad block already reports the
                        // link as 0.
                        if (this.BadBlocksReceived < 1)
                            return 1.0;
                        else
                            return 0.0;
                    }// else
                }// get
            }// CommunicationLinkQuality (get)
        }// TransferStats class

        #endregion  --- Public Utility Class -> TransferStats ---

        private ReceiverState _CurrentState;
        public ReceiverState CurrentState
        {
            get { return _CurrentState; }
        }// CurrentState (get)

        #endregion --- Public Properties ---

        // ************************************************************************
        // ************************************************************************
        // ************************************************************************

        #region --- Events For External Callers ---

        public delegate void SendFrameHeaderHandler(byte[] header);
        /// <summary>
        /// This event fires each time a frame header is ready to send.    It 
        /// reports the frame header bytes for transmission to a file receiver.
        /// </summary>
        public event SendFrameHeaderHandler SendFrameHeader;

        public delegate void FileReceiverStateChangeHandler(ReceiverState entered_state);
        /// <summary>
        /// Reports when the state machine of this device passes to a new state.
        /// </summary>
        public event FileReceiverStateChangeHandler FileReceiverStateChange;

        public delegate void FileReceivedHandler(TransferStats transfer_completed);
        /// <summary>
        /// Reports when a file is completely received and the file is closed (flushed
        /// to disk).
        /// </summary>
        public event FileReceivedHandler FileReceived;

        /// <summary>
        /// file_size is 0 when the sender gave an empty size field.
        /// </summary>
        public delegate void FileReceiveStartingHandler(string path, uint file_size);
        /// <summary>
        /// Reports when a file has been created and data is about to be written to
        /// it.    If the file fails to be created, no FileReceiveStarting() event
        /// will happen.
        /// </summary>
        public event FileReceiveStartingHandler FileReceiveStarting;

        public delegate void FileReceiveProgressHandler(uint bytes_received, uint file_size);
        /// <summary>
        /// This event fires when new data has been received and successfully written
        /// to disk.    It reports how many total bytes have been received.    When
        /// the total bytes received equals the expected file size, the file is
        /// considered completely received.
        /// </summary>
        public event FileReceiveProgressHandler FileReceiveProgress;

        /// <summary>
        /// arg1 and arg2 carry the good and bad counts for bad blocks, and the limit in
        /// milliseconds with 0 for timeouts and long pauses.
        /// </summary>
        public delegate void ErrorReportHandler(Error code, string message, int arg1, int arg2);
        /// <summary>
        /// An error in the Receiver logical state has occurred.    The exact nature of
        /// the error is sent in the code field, a descriptive message is sent in the
        /// message field.
        /// </summary>
        public event ErrorReportHandler ErrorReport;

        public delegate void LogOutputHandler(string log_entry);
        /// <summary>
        /// A simple logging message, informative in nature, to assist with Receiver
        /// oeprations.
        /// </summary>
        public event LogOutputHandler LogOutput;

        #endregion --- Events For External Callers ---
        #region  --- Private (Class Level) Data ---

        // Receipt File Variables
        private uint _LastGoodFilePos;    // Last file position with which we sent a ZACK
        private uint _CurFilePos;        // How many bytes we've received and written
        private uint _RepositionTarget;    // The file position being repostioned to from FlushAndReposition state
        private bool _ACKPending;        // We've sent a ZACK for datablock ended with ZCRCQ
        private FileInfo _CurFileInfo;    // The file info object of the received file.
        private FileStream _CurFileStream;    // Where we're writing this file to.
        private uint _ExpectedFileSize;    // How many bytes we expect to get

        private Timer _TimeoutTimer;    // The master fail timer, triggers a reset to idle
        private Timer _LongPauseTimer;  // The long defib pause timer.
        int _BadDataBlockCounter;
        int _GoodDataBlockCounter;
        int _BadHeaderBlockCounter;
        int _GoodHeaderBlockCounter;
        int _SenderRepositions;
        int _ReceiverRepositions;
        int _SenderLongPauseCount;
        int _CQGoodDataPacketCounter;
        bool _LastPacketWasZDATA;
        bool _HandlingFirstFlockAfterZDATA;

        #endregion --- Private (Class Level) Data ---
        #region  --- Sending Callbacks ---

        /// <summary>
        /// Without a SendFrameHeader subscriber, no reply reaches the sender.
        /// </summary>
        private void SendFrameHeaderBytes(byte[] header_bytes)
        {
            if (SendFrameHeader != null)
                SendFrameHeader(header_bytes);
        }// SendFrameHeaderBytes

        #endregion --- Sending Callbacks ---


        // ************************************************************************
        // ************************************************************************
        // ************************************************************************
        #region --- Constructors ---

        /// <summary>
        /// Basic object initializer for the ZModem File Receiver.
        /// </summary>
        public RALBERENModemReceiver()
        {
            _Run = false;
            // The receiver stays Halted and ignores timeouts until Run is set true.
            _CurrentState = ReceiverState.Halted;
            _LastGoodFilePos = 0;
            _CQGoodDataPacketCounter = 0;
            _LastPacketWasZDATA = false;
            _HandlingFirstFlockAfterZDATA = false;
            _ACKPending = false;
            _CurFilePos = 0;
            _RepositionTarget = 0;
            _CurFileInfo = null;
            _CurFileStream = null;
            _ExpectedFileSize = 0;
            _BadDataBlockCounter = 0;
            _GoodDataBlockCounter = 0;
            _BadHeaderBlockCounter = 0;
            _GoodHeaderBlockCounter = 0;
            _SenderLongPauseCount = 0;
            _SenderRepositions = 0;
            _ReceiverRepositions = 0;
            // Both timers start disarmed; nothing times out until a header, a block or a
            // ResetTimeout assignment arms them.
            _TimeoutTimer = new Timer(new TimerCallback(OnTimeout), null, Timeout.Infinite, Timeout.Infinite);
            _LongPauseTimer = new Timer(new TimerCallback(OnLongPause), null, Timeout.Infinite, Timeout.Infinite);

            _PreviousTransfers = new List<TransferStats>();
            _CurrentTransfer = null;
        }// Constructor

        #endregion --- Constructors ---

        /// <summary>
        /// Copies the receiver counters into CurrentTransfer. ReceivedByteCount follows the
        /// checkpoint, not the bytes written, and FinishTime moves to now on every call.
        /// </summary>
        private void UpdateCurrentTransferStats(bool completed)
        {
            if (_CurrentTransfer != null)
            {
                // Update the Transfer.
                _CurrentTransfer.FileName = _CurFileInfo.FullName;
                _CurrentTransfer.FileSize = Convert.ToInt32(_ExpectedFileSize);
                _CurrentTransfer.StartTime = _CurrentTransferStart;
                _CurrentTransfer.ReceivedByteCount = Convert.ToInt32(_LastGoodFilePos);
                _CurrentTransfer.BadDataBlocksReceived = _BadDataBlockCounter;
                _CurrentTransfer.BadHeadersReceived = _BadHeaderBlockCounter;
                _CurrentTransfer.GoodDataBlocksReceived = _GoodDataBlockCounter;
                _CurrentTransfer.GoodHeadersReceived = _GoodHeaderBlockCounter;
                _CurrentTransfer.DefibInitiatedRepositions = _SenderRepositions;
                _CurrentTransfer.DefibLongSilenceCount = _SenderLongPauseCount;
                _CurrentTransfer.ReceiverInitiatedRepositions = _ReceiverRepositions;
                _CurrentTransfer.FinishTime = DateTime.Now;
            }
        }// UpdateCurrentTransferStats


        // Packet Processing State Machine -----

        /// <summary>
        /// The parser has identified a valid frame header and handed it to the
        /// client.    This transitions the state machine.
        /// </summary>
        public void FrameHeaderReceived(FrameHeader header)
        {
            Log(String.Format("Got valid frame header of type {0}", (ZModemParser.FrameType)header.Type).ToString());

            // Any header, even one that is ignored below, restarts both timers and counts as a
            // good header.
            ResetTimer();
            _GoodHeaderBlockCounter++;

            switch ((ZModemParser.FrameType)header.Type)
            {
                case ZModemParser.FrameType.ZRQINIT:
                    // A repeated ZRQINIT while Initializing is answered again. One arriving
                    // mid-transfer drops to Idle, which closes the file and archives its stats
                    // without any reply.
                    if (_CurrentState == ReceiverState.Idle || _CurrentState == ReceiverState.Initializing)
                    {
                        SetState(ReceiverState.Initializing);
                        SendInit();
                    }
                    else
                    {
                        SetState(ReceiverState.Idle);
                    }
                    break;

                case ZModemParser.FrameType.ZFILE:
                    // ZFILE only opens negotiation; the name and size arrive in the following
                    // ZCRCW data block.
                    if (_CurrentState == ReceiverState.Initializing ||
                        _CurrentState == ReceiverState.NegotiatingFileName ||
                        _CurrentState == ReceiverState.Finishing)
                    {
                        SetState(ReceiverState.NegotiatingFileName);
                    }
                    else
                    {
                        Log("Received unexpected ZFILE.  Resetting receiver.");
                        SetState(ReceiverState.Idle);
                    }
                    break;

                // ZDATA = 10
                case ZModemParser.FrameType.ZDATA:
                    if (_CurrentState == ReceiverState.ReceivingFileData)
                    {
                        Log(String.Format("ZDATA reports file pos as {0}, my pos is {1}",
                            header.FilePointer, _CurFilePos));
                        if (header.FilePointer == _CurFilePos)
                        {

                            // The checkpoint can lie ahead of the current position after an
                            // acknowledged flock was re-requested. It is kept, because that data
                            // was already acknowledged, and the dropped-block guard is lowered for
                            // the next flock.
                            if (_LastGoodFilePos > _CurFilePos)
                            {
                                Log(String.Format("Leaving checkpoint ({0}) in advance of current file pos ({1}) since we can't go back.", _LastGoodFilePos, _CurFilePos));

                                _SenderRepositions++;

                                _HandlingFirstFlockAfterZDATA = true; //allow 10 dropped packets after this ZDATA
                            }
                            else
                            {
                                // Sender and receiver agree, so the current position becomes the
                                // new checkpoint.
                                _LastGoodFilePos = _CurFilePos;
                                Log(String.Format("Setting checkpoint for position {0}.  All is well.", _LastGoodFilePos));
                            }

                            if (FileReceiveProgress != null)
                                FileReceiveProgress(_CurFilePos, _ExpectedFileSize);
                        }
                        else if (header.FilePointer < _CurFilePos)
                        {
                            // The sender went back to before data we had already acknowledged with
                            // ZACK. The checkpoint is moved up to our position, and a ZRPOS asks
                            // the sender to resume there instead.
                            if (_ACKPending)
                            {
                                Log(String.Format("ZDATA while ACKPending with sender position {0}.  Repositioning to after ACK position ({1}).", header.FilePointer, _CurFilePos));

                                _LastGoodFilePos = _CurFilePos;
                                Log(String.Format("Setting checkpoint for position {0} since we can't go back.", _LastGoodFilePos));

                                _SenderRepositions++;
                                // Tracks the sender's position while flushing; nothing it resends
                                // is written, since data blocks are written only in
                                // ReceivingFileData.
                                _CurFilePos = header.FilePointer;
                                _RepositionTarget = _LastGoodFilePos;
                                SendFilePos(_LastGoodFilePos);
                                SetState(ReceiverState.FlushAndReposition);
                            }
                            else
                            {
                                // Without a pending ACK the rewind is accepted. WriteBlock seeks,
                                // so the resent data overwrites whatever was written past this
                                // point.
                                Log(String.Format("ZDATA reports SENDER repositioned to {0}.  Reseting to {0}", header.FilePointer));
                                _LastGoodFilePos = header.FilePointer;
                                _CurFilePos = header.FilePointer;
                                _SenderRepositions++;
                                SetState(ReceiverState.ReceivingFileData);
                            }
                        }
                        else if (header.FilePointer > _CurFilePos)
                        {
                            // The sender is ahead of what we have written, which would leave a gap
                            // in the file, so it is sent back to the last checkpoint.
                            Log(String.Format("ZDATA reports different position in stream ({0}).  Reseting to ({1})", header.FilePointer, _LastGoodFilePos));
                            _RepositionTarget = _LastGoodFilePos;
                            SendFilePos(_LastGoodFilePos);
                            _CurFilePos = _LastGoodFilePos;
                            _ReceiverRepositions++;
                            _SenderRepositions++;

                            SetState(ReceiverState.FlushAndReposition);
                        }
                        // Any ZDATA header in this state settles a pending ACK, whichever branch
                        // ran above.
                        _ACKPending = false;
                    }
                    else if (_CurrentState == ReceiverState.FlushAndReposition)
                    {
                        // While flushing, only a ZDATA at or before the requested position ends
                        // the reposition; a later one is asked again for the checkpoint.
                        if (header.FilePointer > _RepositionTarget)
                        {
                            Log(String.Format("Server reports position too far along ({0}), repositioning to {1}.", header.FilePointer, _LastGoodFilePos));
                            _RepositionTarget = _LastGoodFilePos;
                            SendFilePos(_LastGoodFilePos);
                            _ReceiverRepositions++;
                            _SenderRepositions++;
                        }
                        else
                        {
                            Log(String.Format("Reposition complete at file pos {0}.", header.FilePointer));
                            // The sender's position is taken even if it is below the target, since
                            // writes seek to it. The guard is lowered so the first flock after it
                            // may be short.
                            _CurFilePos = header.FilePointer;
                            _HandlingFirstFlockAfterZDATA = true;

                            SetState(ReceiverState.ReceivingFileData);
                            _ACKPending = false;
                        }// else

                        if (FileReceiveProgress != null)
                            FileReceiveProgress(Convert.ToUInt32(_CurFilePos), Convert.ToUInt32(_ExpectedFileSize));
                    }
                    else
                    {
                        Log("Received ZDATA when not in compatible state.  Resetting receiver.");
                        SetState(ReceiverState.Idle);
                    }// else
                    break;

                case ZModemParser.FrameType.ZEOF:
                    if (_CurrentState == ReceiverState.ReceivingFileData)
                    {
                        // The sender's end position must equal the bytes written. Otherwise the
                        // sender is sent back to the checkpoint instead of the file being closed.
                        if (_CurFilePos != header.FilePointer)
                        {
                            Log(String.Format("EOF from sender ({0}) doesn't match byte count received ({1})", header.FilePointer, _CurFilePos));
                            SetState(ReceiverState.FlushAndReposition);
                            _RepositionTarget = _LastGoodFilePos;
                            SendFilePos(_LastGoodFilePos);
                            _ReceiverRepositions++;
                        }
                        else
                        {
                            // Only a file opened by SetupFileReceive is closed and reported.
                            // The sender's end position matches the bytes written, so it becomes
                            // the checkpoint; Completed is set if the expected size equals it.
                            if (_CurFileStream != null && _CurFileInfo != null)
                            {
                                try
                                {
                                    string path = _CurFileInfo.FullName;    // Troubleshoot where the exception is happening.
                                    _CurFileStream.Flush();
                                    _CurFileStream.Close();
                                }
                                catch (Exception)
                                {
                                    Log(String.Format("FATAL ERROR closing file {0}.  Aborting transfer.", _CurFileInfo.FullName));
                                    SetState(ReceiverState.Halted);
                                    SendZFError();
                                    break;
                                }

                                _LastGoodFilePos = _CurFilePos;
                                UpdateCurrentTransferStats(false);

                                // Update the Transfer.
                                if (_CurrentTransfer.FileSize == _CurrentTransfer.ReceivedByteCount)
                                    _CurrentTransfer.Completed = true;

                                if (FileReceiveProgress != null)
                                    FileReceiveProgress(_CurFilePos, _ExpectedFileSize);

                                if (FileReceived != null)
                                    FileReceived(_CurrentTransfer);
                            }

                            // Finishing plus a fresh ZRINIT invites either the sender's next ZFILE
                            // or its ZFIN.
                            SetState(ReceiverState.Finishing);
                            SendInit();
                        }// else

                    }
                    else if (_CurrentState == ReceiverState.FlushAndReposition)
                    {
                        // While flushing, a ZEOF only repeats the request for the checkpoint.
                        _RepositionTarget = _LastGoodFilePos;
                        SendFilePos(_LastGoodFilePos);
                        _ReceiverRepositions++;
                    }
                    else
                    {
                        Log("Ignoring ZEOF due to incompatible state.");
                    }// else
                    break;

                case ZModemParser.FrameType.ZFIN:
                    // ZFIN is answered after a file, and while waiting for a file name (after a
                    // ZSKIP the sender ends its session).
                    if (_CurrentState == ReceiverState.Finishing || _CurrentState == ReceiverState.NegotiatingFileName)
                    {
                        // Idle is entered before replying, so the finished transfer is already
                        // archived when ZFIN goes out.
                        SetState(ReceiverState.Idle);
                        SendFinish();
                    }
                    else
                    {
                        Log("Ignoring ZFIN due to incompatible state.");
                    }
                    break;

                // Only the receiver sends ZRPOS; one arriving here changes nothing.
                case ZModemParser.FrameType.ZRPOS:
                    // Ignore it
                    break;
            }// switch

            // Every header restarts the flock count. The ZDATA flag lets the first ZCRCQ after
            // this header be accepted whatever the count.
            _CQGoodDataPacketCounter = 0;
            if (header.Type == ((int)ZModemParser.FrameType.ZDATA))
                _LastPacketWasZDATA = true;
            else
                _LastPacketWasZDATA = false;

            UpdateCurrentTransferStats(false);
        }// FrameHeaderReceived

        public void FrameHeaderError(FrameHeader header)
        {
            Log(String.Format("Got error frame header of type {0}", (ZModemParser.FrameType)header.Type).ToString());

            ResetTimer();
            _BadHeaderBlockCounter++;
            if (ErrorReport != null)
            {
                string message = String.Format("Received Bad Header.  Total received good blocks {0}, total bad blocks {1}.", _GoodHeaderBlockCounter, _BadHeaderBlockCounter);
                ErrorReport(Error.BadHeaderBlock, message, _GoodHeaderBlockCounter, _BadHeaderBlockCounter);
            }

            // ZNAK asks the sender to repeat the header; the state is left as it is.
            SendZNAK();

            UpdateCurrentTransferStats(false);
        }// FrameHeaderError

        /// <summary>
        /// Outside ReceivingFileData nothing is written, and only the ZCRCW name block during
        /// NegotiatingFileName has an effect.
        /// </summary>
        public void DataBlockReceived(DataBlock block)
        {
            Log(String.Format("Got valid data block of type {0}", (ZModemParser.FrameEndType)block.Type).ToString());

            ResetTimer();

            if (_CurrentState == ReceiverState.ReceivingFileData)
            {
                if (block.Type == ((int)ZModemParser.FrameEndType.ZCRCG) ||
                    block.Type == ((int)ZModemParser.FrameEndType.ZCRCQ))
                {
                    // Only the end-of-frame block (ZCRCE) may be shorter than 1024 bytes. A short
                    // ZCRCG or ZCRCQ is handled as a bad block; DataBlockError moves the state to
                    // FlushAndReposition, so the switch below does not write it, nor is it counted
                    // as good.
                    if (block.Data.Length != DEFIB_PACKET_DATA_SIZE)
                    {
                        Log(String.Format("Rejected data block which passed CRC but is not {0} long.  Block length = {1}", DEFIB_PACKET_DATA_SIZE, block.Data.Length));
                        DataBlockError(block);
                    }
                }
                if (_CurrentState == ReceiverState.ReceivingFileData)
                    _GoodDataBlockCounter++;
            }

            switch ((ZModemParser.FrameEndType)block.Type)
            {
                case ZModemParser.FrameEndType.ZCRCW:
                    // Filename data block
                    if (_CurrentState == ReceiverState.NegotiatingFileName)
                    {
                        // Every new file starts at position 0 with a fresh start time.
                        _CurFilePos = 0;
                        _LastGoodFilePos = 0;
                        _CurrentTransferStart = DateTime.Now;

                        // On success, the ZRPOS for position 0 tells the sender to start the data.
                        // On failure, ZSKIP makes it skip this file.
                        if (SetupFileReceive(block.Data))
                        {
                            SetState(ReceiverState.ReceivingFileData);
                            SendFilePos(_CurFilePos);
                            if (FileReceiveStarting != null)
                                FileReceiveStarting(_CurFileInfo.FullName, _ExpectedFileSize);
                        }
                        else
                        {
                            Log("Sending ZSKIP due to inability to create specified file.");
                            SendSkipFileName();
                        }
                    }
                    else
                    {
                        Log("Ignoring CW Data Packet due to wrong state.");
                    }
                    break;

                // ZCRCG = 105
                case ZModemParser.FrameEndType.ZCRCG:
                    // Expecting packets until the packet buffer on defib has been filled
                    if (_CurrentState == ReceiverState.ReceivingFileData)
                    {
                        _CQGoodDataPacketCounter++;

                        uint last_good_file_pos = _CurFilePos;

                        Log(String.Format("Writing {0} bytes to file position {1}", block.Data.Length, _CurFilePos));
                        if (_HandlingFirstFlockAfterZDATA)
                            Log("Dropped block guard is down - first batch since ZDATA.");

                        _CurFilePos = WriteBlock(block.Data, _CurFilePos);


                        if (_ACKPending)
                        {
                            // A good ZCRCG after an acknowledged ZCRCQ shows the sender carried
                            // on, so the position before this block, which equals the ZACK
                            // position, becomes the checkpoint and the guard is raised.
                            _LastGoodFilePos = last_good_file_pos;
                            Log(String.Format("Setting checkpoint for position {0}.  All is well.", _LastGoodFilePos));
                            _ACKPending = false;
                            _HandlingFirstFlockAfterZDATA = false;
                        }// if

                        if (FileReceiveProgress != null)
                            FileReceiveProgress(_CurFilePos, _ExpectedFileSize);
                    }
                    break;

                // ZCRCQ = 106
                case ZModemParser.FrameEndType.ZCRCQ:
                    if (_CurrentState == ReceiverState.ReceivingFileData)
                    {
                        _CQGoodDataPacketCounter++;

                        Log(String.Format("Writing {0} bytes to file position {1}", block.Data.Length, _CurFilePos));
                        // The block is written before the count is checked. If the flock is
                        // rejected below, the checkpoint does not move and the resend overwrites
                        // this data.
                        _CurFilePos = WriteBlock(block.Data, _CurFilePos);

                        if (_HandlingFirstFlockAfterZDATA)
                            Log("Dropped block guard is down - first batch since ZDATA.");

                        // A ZCRCQ closes a flock. It is accepted when it is the very first block
                        // after a ZDATA header, or when it is the tenth block counted since the
                        // last ZCRCQ or header (nine ZCRCG plus this one).
                        if (_LastPacketWasZDATA || _CQGoodDataPacketCounter == DEFIB_PACKET_BUFFER_SIZE)
                            // always accept data from just after ZDATA
                            // otherwise, also accept data from a full defib buffer flock.
                        {
                            // The ACK stays pending until a following ZCRCG or ZDATA shows the
                            // sender went on from this position.
                            _ACKPending = true;
                            SendZAck(_CurFilePos);

                            _LastGoodFilePos = _CurFilePos;
                        }
                        else if (!_HandlingFirstFlockAfterZDATA)
                        {
                            // A short flock with the guard up means blocks were lost, so the
                            // sender is sent back to the checkpoint.
                            Log(String.Format("ZCRCQ received with wrong data packet count.  Got {0} and expected {1}.  Repositioning to {2}", _CQGoodDataPacketCounter, DEFIB_PACKET_BUFFER_SIZE, _LastGoodFilePos));
                            _RepositionTarget = _LastGoodFilePos;
                            SendFilePos(_LastGoodFilePos);
                            _ReceiverRepositions++;
                            SetState(ReceiverState.FlushAndReposition);
                        }
                        else
                            // Dropped packet tolerance for 10 packets after ZDATA and before first full defib buffer flock.
                        {
                            // With the guard down, one short flock after ZDATA or a reposition is
                            // accepted and the guard is raised again, so the next short flock
                            // causes a reposition.
                            Log(String.Format("ZCRCQ received with wrong count but within {0} packets of ZDATA.  Accepting.", DEFIB_PACKET_BUFFER_SIZE));
                            _ACKPending = true;
                            _HandlingFirstFlockAfterZDATA = false;
                            SendZAck(_CurFilePos);
                            _LastGoodFilePos = _CurFilePos;
                            Log(String.Format("Setting checkpoint for position {0}.  Dropped block guard re-instated.", _LastGoodFilePos));
                        }// Outside Dropped Packet Tolerance

                        // Update GUI
                        if (FileReceiveProgress != null)
                            FileReceiveProgress(_CurFilePos, _ExpectedFileSize);
                    }
                    // The count restarts after every ZCRCQ, whatever the state, and after every
                    // header.
                    _CQGoodDataPacketCounter = 0;
                    break;

                case ZModemParser.FrameEndType.ZCRCE:
                    if (_CurrentState == ReceiverState.ReceivingFileData)
                    {
                        // The end-of-frame block is written with no length or count check.
                        Log(String.Format("Writing {0} bytes to file position {1}", block.Data.Length, _CurFilePos));
                        _CurFilePos = WriteBlock(block.Data, _CurFilePos);
                        if (FileReceiveProgress != null)
                            FileReceiveProgress(_CurFilePos, _ExpectedFileSize);
                    }
                    break;
            }// switch

            // Any data block closes the "just after ZDATA" window, so only the first block after
            // that header gets the allowance.
            _LastPacketWasZDATA = false;
            UpdateCurrentTransferStats(false);
        }// DataBlockReceived

        public void DataBlockError(DataBlock block)
        {
            Log(String.Format("Got error data block of type {0}", (ZModemParser.FrameEndType)block.Type).ToString());

            ResetTimer();

            _BadDataBlockCounter++;
            if (ErrorReport != null)
            {
                string message = String.Format("Received Bad Data Block.  Total received good blocks {0}, total bad blocks {1}.", _GoodDataBlockCounter, _BadDataBlockCounter);
                ErrorReport(Error.BadDataBlock, message, _GoodDataBlockCounter, _BadDataBlockCounter);
            }

            // Low RX but still better than nothing
            if (_ACKPending && block.Type == ((int)ZModemParser.FrameEndType.ZCRCG))
            {
                _LastGoodFilePos = _CurFilePos;
                Log(String.Format("Setting checkpoint for position {0}.  ACK was accepted.", _LastGoodFilePos));
                _ACKPending = false;
            }// if

            if (_CurrentState == ReceiverState.ReceivingFileData)
            {
                // The resend is requested from the current position, not the checkpoint, so only
                // blocks from the bad one onward are sent again.
                Log(String.Format("(Aggressive) Resetting file pos to {0}.", _CurFilePos));
                _RepositionTarget = _CurFilePos;
                SendFilePos(_CurFilePos);
                _ReceiverRepositions++;
                SetState(ReceiverState.FlushAndReposition);
            }// if
            else if (_CurrentState == ReceiverState.Initializing || _CurrentState == ReceiverState.NegotiatingFileName)
            {
                // A bad file-name block makes the sender skip that file.
                Log("Sending ZSKIP due to error in filename data block.");
                SendSkipFileName();
            }// else if

            UpdateCurrentTransferStats(false);
        }// DataBlockError

        #region     --- Protocol Functions ---

        /// <summary>
        /// Timer callbacks run on a thread-pool thread, so ErrorReport, LogOutput and
        /// FileReceiverStateChange can be raised off the caller's thread. Windows Forms handlers
        /// must marshal to the UI thread.
        /// </summary>
        void OnTimeout(Object state)
        {
            if (_Run)
            {
                if (_CurrentState != ReceiverState.Idle && (_CurrentState != ReceiverState.Halted))
                {
                    Log("Timeout.  Reseting receiver state.");
                    if (ErrorReport != null)
                    {
                        string message = String.Format("Timeout.  No blocks received after {0} milliseconds.", _ResetTimeout);
                        ErrorReport(Error.Timeout, message, _ResetTimeout, 0);
                    }// if
                    // Going to Idle closes the partial file and archives its stats. Nothing is
                    // sent to the sender.
                    SetState(ReceiverState.Idle);
                }
            }
        }// OnTimeout

        /// <summary>
        /// Counts one long pause per 4 s of silence. The one-shot timer is rearmed only by the next
        /// header or block.
        /// </summary>
        void OnLongPause(object state)
        {
            if (_Run)
            {
                if (_CurrentState != ReceiverState.Idle && (_CurrentState != ReceiverState.Halted))
                {
                    string message = String.Format("Sender silent for {0} milliseconds.  Counting as long pause.", LONG_PAUSE_TIMER_MILLISECONDS);
                    Log(message);
                    if (ErrorReport != null)
                        ErrorReport(Error.DefibLongPause, message, LONG_PAUSE_TIMER_MILLISECONDS, 0);

                    _SenderLongPauseCount++;

                    UpdateCurrentTransferStats(false);
                }// if
            }// if
        }// OnLongPause

        private void SetState(ReceiverState enter_state)
        {
            // Re-entering the current state does nothing: no cleanup and no event.
            if (_CurrentState == enter_state) return;

            Log(String.Format("Receiver state changing from {0} to {1}", _CurrentState.ToString(), enter_state.ToString()));

            switch (enter_state)
            {
                case ReceiverState.Halted:
                case ReceiverState.Idle:
                    // Close any open file.
                    if (_CurFileStream != null)
                    {
                        // A closed stream reports CanWrite false, so it is not flushed or closed
                        // twice.
                        if (_CurFileStream.CanWrite)
                        {
                            _CurFileStream.Flush();
                            _CurFileStream.Close();
                        }
                    }// if
                    _CurFileStream = null;
                    _CurFileInfo = null;
                    _CurFilePos = 0;
                    _RepositionTarget = 0;
                    _ExpectedFileSize = 0;
                    _LastGoodFilePos = 0;

                    // counters
                    _BadDataBlockCounter = 0;
                    _GoodDataBlockCounter = 0;
                    _GoodHeaderBlockCounter = 0;
                    _BadHeaderBlockCounter = 0;
                    _CQGoodDataPacketCounter = 0;

                    // inner state data
                    _ACKPending = false;
                    _HandlingFirstFlockAfterZDATA = false;
                    _LastPacketWasZDATA = false;
                    _ReceiverRepositions = 0;
                    _SenderLongPauseCount = 0;
                    _SenderRepositions = 0;
                    _CurrentTransferStart = DateTime.MinValue;

                    // Every transfer that got a TransferStats lands in PreviousTransfers once the
                    // receiver returns to Idle or Halted, finished or not.
                    if (_CurrentTransfer != null)
                        _PreviousTransfers.Add(_CurrentTransfer);

                    _CurrentTransfer = null;
                    break;
            }// switch

            // The state changes only after cleanup, so handlers see CurrentTransfer as null and
            // LastTransfer as the transfer that just ended.
            _CurrentState = enter_state;
            if (FileReceiverStateChange != null)
                FileReceiverStateChange(enter_state);
        }// SetState

        /// <summary>
        /// Sets the new RESET TIMEOUT VALUE used by the ZModem Receiver.
        /// </summary>
        /// <param name="new_timeout"></param>
        private void SetTimeout(int new_timeout)
        {
            _ResetTimeout = new_timeout;
            ResetTimer();
        }// SetTimeout

        /// <summary>
        /// Resets the timeout.
        /// </summary>
        private void ResetTimer()
        {
            // Both timers are one-shot and are restarted by every header or block.
            // Timeout.Infinite (-1) disables the reset timer, and zero makes it fire at once.
            _TimeoutTimer.Change(_ResetTimeout, Timeout.Infinite);
            _LongPauseTimer.Change(LONG_PAUSE_TIMER_MILLISECONDS, Timeout.Infinite);
        }// ResetTimer

        /// <summary>
        /// Turn Receiver on or off
        /// </summary>
        void SetRun(bool new_value)
        {
            // Stopping sends ZCAN only while a transfer is under way; entering Halted then closes
            // any open file.
            if (_Run == new_value) return;

            if (new_value)
            {
                SetState(ReceiverState.Idle);
                Log("Receiver started and idle.");
            }
            else
            {
                if (_CurrentState != ReceiverState.Halted && _CurrentState != ReceiverState.Idle)
                {
                    SendZCAN();
                }// if

                SetState(ReceiverState.Halted);
                Log("Receiver halted.");
            }// else
            _Run = new_value;
        }// SetRun

        void Log(string text)
        {
            if (LogOutput != null)
                LogOutput(text);
        }// Log
        #endregion  --- Protocol Functions ---


        #region --- File Association ---
        /// <summary>
        /// Parses the ZCRCW block as name, NUL, size, NUL and creates the file. Example: LOG1.DAT,
        /// NUL, 2048, NUL gives the name LOG1.DAT and a size of 2048. Returns false, which leads to
        /// ZSKIP, when a terminator is missing, the name is empty, the path leaves the folder, or
        /// the file exists or cannot be opened.
        /// </summary>
        private bool SetupFileReceive(byte[] raw_data)
        {
            // Zeroth sub-packet is the file name here
            // First sub-packet is the file size

            int first_zero_index = -1;
            int second_zero_index = -1;

            // Finds the first two NUL bytes; anything after the second is ignored.
            for (int i = 0; i < raw_data.Length; i++)
            {
                if (first_zero_index >= 0)
                {
                    if (second_zero_index < 0 && raw_data[i] == 0)
                    {
                        second_zero_index = i;
                        break;
                    }
                }

                if (first_zero_index < 0 && raw_data[i] == 0)
                {
                    first_zero_index = i;
                    continue;
                }
            }// for

            string transfile_name = "";
            string transfile_size = "";

            // A NUL at index 0 means an empty name, and the file is refused.
            if (first_zero_index > 0)
                transfile_name = Encoding.ASCII.GetString(raw_data, 0, first_zero_index);
            else
                return false;

            // An empty size field (name, NUL, NUL) passes and leaves the expected size at 0.
            if (second_zero_index > 0)
                transfile_size = Encoding.ASCII.GetString(raw_data, first_zero_index + 1, (second_zero_index - first_zero_index - 1));
            else
                return false;

            Log(String.Format("Receiving file named {0} of size {1}", transfile_name, transfile_size));

            if (transfile_name.Length > 0)
            {
                // Path.Combine returns the second path unchanged when it is rooted, so the check
                // below catches absolute names as well as ".." segments.
                FileInfo requested_file = new FileInfo(Path.Combine(_ReceivedFileDirInfo.FullName, transfile_name));
                if (!IsInsideReceivedFolder(requested_file))
                {
                    Log(String.Format("Refusing file name {0} since it lies outside {1}", transfile_name, _ReceivedFileDirInfo.FullName));
                    return false;
                }

                _CurFileInfo = requested_file;
                // An existing file is never overwritten; the sender is told to skip it.
                if (_CurFileInfo.Exists)
                {
                    return false;
                }
                else
                {
                    try
                    {
                        _CurFileStream = _CurFileInfo.OpenWrite();
                    }
                    catch (Exception e)
                    {
                        Log(String.Format("!!Failed to create file for receipt! Exception:{0}", e.Message));
                        return false;
                    }// catch

                    Log(String.Format("Created file {0} in {1}", _CurFileInfo.Name, _ReceivedFileDirInfo.FullName));
                }
            }// if

            if (transfile_size.Length > 0)
            {
                // The size is the field's first word; a sender may follow it with the date and
                // mode, separated by spaces.
                _ExpectedFileSize = uint.Parse(transfile_size.Split(' ')[0]);
            }

            // Sizes above int.MaxValue make Convert.ToInt32 throw OverflowException.
            _CurrentTransfer = new TransferStats(_CurFileInfo.FullName, Convert.ToInt32(_ExpectedFileSize), DateTime.Now);

            return true;
        }// SetupFileReceive

        /// <summary>
        /// Returns true if the given file lies within the received file folder.
        /// </summary>
        private bool IsInsideReceivedFolder(FileInfo file_info)
        {
            string base_path = _ReceivedFileDirInfo.FullName;
            if (!base_path.EndsWith(Path.DirectorySeparatorChar.ToString()))
                base_path += Path.DirectorySeparatorChar;

            // The trailing separator keeps a sibling such as C:\in2 from matching a base of C:\in.
            // The comparison ignores case, as Windows paths do.
            return file_info.FullName.StartsWith(base_path, StringComparison.OrdinalIgnoreCase);
        }// IsInsideReceivedFolder


        /// <summary>
        /// Returns the new file position after data block write.
        /// </summary>
        private uint WriteBlock(byte[] data, uint file_pos)
        {
            if (_CurFileStream != null)
            {
                if (_CurFileStream.CanWrite)
                {
                    // Seeking to the given position lets a resend overwrite data after a
                    // reposition. Flushing every block keeps the written data on disk if the
                    // transfer dies.
                    _CurFileStream.Seek(file_pos, SeekOrigin.Begin);
                    _CurFileStream.Write(data, 0, data.Length);
                    _CurFileStream.Flush();

                    // The new position is file_pos plus the block length, e.g. 3072 after a
                    // 1024-byte block written at 2048.
                    return Convert.ToUInt32(_CurFileStream.Position);
                }
                else
                {
                    // OpenWrite opens an existing file without truncating it, so earlier data
                    // survives the reopen.
                    _CurFileStream = _CurFileInfo.OpenWrite();
                    return WriteBlock(data, file_pos);
                }
            }
            else
            {
                if (_CurFileInfo != null)
                {
                    _CurFileStream = _CurFileInfo.OpenWrite();
                    return WriteBlock(data, file_pos);
                }
            }// else

            // With neither a stream nor file info the result is 0, which the caller takes as its
            // new position.
            return 0;
        }// WriteBlock
        #endregion --- File ASsociation ---


        #region --- Send Functions ---
        /// <summary>
        /// ZRPOS asks the sender to resend from the given position.
        /// </summary>
        void SendFilePos(uint position)
        {
            Log(String.Format("Sending ZRPOS with file position {0}.", position));
            byte[] header_bytes = ZModemParser.GetZRPosHexFrameHeader(position);
            SendFrameHeaderBytes(header_bytes);
        }// SendFilePos

        void SendZFError()
        {
            Log("Sending ZFERR.");
            byte[] header_bytes = ZModemParser.GetZFErrorHexFrameHeader();
            SendFrameHeaderBytes(header_bytes);
        }// SendZFError

        void SendSkipFileName()
        {
            Log("Sending ZSKIP.");
            byte[] header_bytes = ZModemParser.GetZSkipHexFrameHeader(0, 0, 0, 0);
            SendFrameHeaderBytes(header_bytes);
        }// SendSkipFileName

        /// <summary>
        /// Sent only after an accepted ZCRCQ, with the position just written.
        /// </summary>
        void SendZAck(uint position)
        {
            Log(String.Format("Sending ZACK with file position {0}.", position));
            byte[] header_bytes = ZModemParser.GetZACKHexFrameHeader(position);
            SendFrameHeaderBytes(header_bytes);
        }// SendZAck

        /// <summary>
        /// Sent to answer ZRQINIT and again after ZEOF to invite the next file.
        /// </summary>
        void SendInit()
        {
            Log("Sending ZRINIT with all zeroes.");
            byte[] header_bytes = ZModemParser.GetZRInitHexFrameHeader(0, 0, 0, 0);
            SendFrameHeaderBytes(header_bytes);
        }// SendInit

        void SendFinish()
        {
            Log("Sending ZFIN.");
            byte[] header_bytes = ZModemParser.GetZFinHexFrameHeader(0, 0, 0, 0);
            SendFrameHeaderBytes(header_bytes);
        }// SendFinish

        void SendZNAK()
        {
            Log("Sending ZNAK.");
            byte[] header_bytes = ZModemParser.GetZNAKHexFrameHeader();
            SendFrameHeaderBytes(header_bytes);
        }// SendZNAK

        void SendZCAN()
        {
            Log("Sending ZCAN.");
            byte[] header_bytes = ZModemParser.GetZCanHeader();
            SendFrameHeaderBytes(header_bytes);
        }// SendZCAN
        #endregion --- Send Functions ---
    }// RALBERENModemReceiver
}// namespace SolveRel.Communications.RALBERENModem
