/*
 * Runs a console receiver that takes file uploads over a serial port and writes them to a
 * destination folder. Main parses switches and registry overrides, prunes old upload logs, then
 * SetupReceiver chains the serial driver into the ZModemParser and on into the
 * RALBERENModemReceiver, whose replies go back out through the same port. Receiver events drive
 * console text, an optional status pipe carrying one-byte tokens with small payloads, a per-upload
 * text log and CSV summary rows. All state lives in static fields shared by the event handlers,
 * the heartbeat thread and Main's polling loop. That loop ends after one file (unless -c is given)
 * or when a status pipe write fails, and TeardownReceiver then cancels any transfer in flight and
 * may delete its partial file.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Runtime.InteropServices;
using Microsoft.Win32;

using SolveRel.Communications.RALBERENModem;
using AppModule.NamedPipes;

using System.Security.Cryptography;


namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// All members are static, so the same fields are read and written by Main, the serial and
    /// receiver event callbacks, the heartbeat thread and the console close handler.
    /// </summary>
    internal class Program
    {
        /// <summary>
        /// Result of classifying one argument by the letter after its dash; Invalid covers anything
        /// unmatched, and ParseArgs treats it the same as Help.
        /// </summary>
        private enum CommandLineToken
        {
            Invalid,
            DestinationPath,
            Continuous,
            ComPort,
            BaudRate,
            Silent, 
            DiagnosticMode,
            Help,
            StatusPipe,
        }

        /// <summary>
        /// First byte of every status pipe message. FileReceiveStarting is followed by the path as
        /// ASCII bytes, FileReceiveFileSize by a 4-byte size, and FileReceiveStatus by 4-byte
        /// received and 4-byte total counts; the error, finished and heartbeat tokens are written
        /// alone.
        /// </summary>
        public enum StatusPipeToken : byte
        {
            Initialized = 0x00,
            FileReceiveStarting = 0x01,
            FileReceiveFileSize = 0x02,
            FileReceiveStatus = 0x03,
            FileReceiveFinished = 0x04,
            ErrorNoSerialPort = 0x05,
            ErrorTimeout = 0x06,
            CancelTransfer = 0x07,
            Heartbeat = 0xFF,
        }

        /// <summary>
        /// Folder for received files, for upload logs, and for the CSV summary when no registry log
        /// folder is set; -d replaces it with any trailing backslashes removed.
        /// </summary>
        static private string _DestPath        = "C:\\";
        static private bool   _Continuous      = false;
        static private string _ComPortName     = "COM1";
        static private int    _BaudRate        = 115200;
        static private bool   _SilentMode      = false;
        static private bool   _DiagnosticMode  = false;
        /// <summary>
        /// Set by a bad baud rate or an invalid or help argument; Main returns before opening the
        /// port when it is true.
        /// </summary>
        static private bool   _Abort           = false;
        /// <summary>
        /// Set by the FileReceived handler and cleared when the next file starts; Main's loop stops
        /// on it unless continuous mode is on.
        /// </summary>
        static private bool   _FileReceived    = false;
        /// <summary>
        /// Fraction from 0 to 1 last printed by the progress handler, so a percentage line is
        /// printed only every 5 points.
        /// </summary>
        static private float _ReceiveProgress  = 0;

        /// <summary>
        /// Raised when a status pipe write fails; it ends both the heartbeat loop and Main's
        /// polling loop, which leads to teardown.
        /// </summary>
        static private bool      _CancelViaPipe  = false;
        static private string    _StatusPipeName = null;
        static private PipeHandle _StatusPipe    = null;
        static private bool      _StatusViaPipe  = false;
        /// <summary>
        /// Time the heartbeat thread started. It stays at MinValue when no pipe is used, which
        /// makes the elapsed span computed in WriteTransferReportFile very large.
        /// </summary>
        static private DateTime  _StatusPipeHeartbeatStartTime = DateTime.MinValue;
        /// <summary>
        /// Asks teardown to remove the file of the current or last transfer; set on a cancel sent
        /// mid-transfer, or after a timeout token is sent over the pipe.
        /// </summary>
        static private bool      _DeleteFailedUploadFile = false;

        static private readonly string CSV_SUMMARY_FILE_NAME = "RALBERENModemUploadSummaries.csv";
        static private readonly string FORMAT_UPLOAD_LOG_FILE_NAME = "{0}.zollmodemlog";
        /// <summary>
        /// Negative so that adding it to the current time gives the cutoff: -14 * 24 = -336 hours,
        /// so logs last written 14 or more days ago are deleted.
        /// </summary>
        static private readonly double LOG_FILE_EXPIRATION_TIME_HOURS = -14 * 24;  // 14 days.

        /// <summary>
        /// Receive chain built by SetupReceiver and set back to null at the end of
        /// TeardownReceiver.
        /// </summary>
        static private ZModemParser        _ZMParser;
        static private SerialPortDriver    _SerialPort;
        static private RALBERENModemReceiver   _ZMReceiver;

        /// <summary>
        /// Per-upload text log; at most one stream is open, and it is closed when the next file
        /// starts, when a file finishes, or at teardown.
        /// </summary>
        static private FileInfo            _LogFileInfo;
        static private FileStream          _LogFileStream;
        static private DirectoryInfo       _LogFileDirInfo;
        /// <summary>
        /// Registry-supplied folder for upload logs and the CSV summary; null or empty means both
        /// go to _DestPath.
        /// </summary>
        static private string              _LogFileDirPath = "";

        static private readonly string REGISTRY_DIAG_OVERRIDE_KEY = @"HKEY_LOCAL_MACHINE\SOFTWARE\Pinpoint Technologies, Inc.\ZDR";
        static private readonly string REGISTRY_DIAG_OVERRIDE_VALUE = "RALBERENModemDiagnosticMode";
        static private readonly string REGISTRY_LOG_FILE_LOCATION_VALUE = "RALBERENModemDiagnosticLogFolderPath";
        /// <summary>
        /// Effective diagnostic output level; -x sets it first, and ParseArgs may then replace it
        /// with the registry value.
        /// </summary>
        static private LogLevel            _LogLevel;
        /// <summary>
        /// Bit flags where SummaryAndLog is Summary | UploadLog, so a registry value of 3 enables
        /// both CSV rows and upload logs.
        /// </summary>
        [Flags]
        enum LogLevel : int
        {
            None 			 = 0x00,
            Summary 		 = 0x01,
            UploadLog 		 = 0x02,
            SummaryAndLog	 = 0x03,
        }

        /// <summary>
        /// True when any bit of test_flag is also set in _LogLevel; for a single flag that simply
        /// means the flag is on.
        /// </summary>
        static bool LogFlagIsSet(LogLevel test_flag)
        {
            if ((_LogLevel & test_flag) == LogLevel.None)
                return false;

            return (true);
        }

        /// <summary>
        /// Returns the text after the first '=' of an argument, or an empty string when there is no
        /// '=', the argument is shorter than five characters, or fewer than two characters follow
        /// the '='. For example "-p=COM3" gives "COM3", while "-b=9" and "-xx=1" both give "".
        /// </summary>
        private static string GetParm(string arg)
        {
            int index = arg.IndexOf('=');
            if ((index < 0) || (arg.Length < 5) || (index >= arg.Length - 2))
                return ("");

            index++;

            return arg.Substring(index, (arg.Length-index));
        }

        /// <summary>
        /// Classifies one argument case-insensitively by the letter after its leading dash, so
        /// "-Dest=x" and "/d=x" both map to DestinationPath; the text after '=' is returned through
        /// parm whatever the token is.
        /// </summary>
        private static CommandLineToken ParseToken(string arg, out string parm)
        {
            try
            {
                parm = GetParm(arg);
                // A leading slash is swapped for a dash so both switch styles reach the same
                // checks below.
                if (arg.StartsWith("/"))
                {
                    arg = arg.TrimStart('/');
                    arg = arg.Insert(0, "-");
                }
            }
            catch (Exception)
            {
                // Any failure while splitting the argument yields Invalid with an empty value,
                // which makes ParseArgs print help and abort.
                parm = "";
                return CommandLineToken.Invalid;
            }

            // Arguments starting with neither a dash nor a slash, such as a bare path, are
            // rejected.
            if (!arg.StartsWith("-"))
                return CommandLineToken.Invalid;

            // Only the first letter after the dash is compared, so any word starting with it
            // matches; every check tests a different letter, so their order doesn't change the
            // result.
            if (arg.StartsWith("-d", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.DestinationPath;

            if (arg.StartsWith("-c", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.Continuous;

            if (arg.StartsWith("-p", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.ComPort;

            if (arg.StartsWith("-b", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.BaudRate;

            if (arg.StartsWith("-s", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.Silent;

            if (arg.StartsWith("-x", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.DiagnosticMode;

            if (arg.StartsWith("-n", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.StatusPipe;

            if (arg.StartsWith("-?", true, System.Globalization.CultureInfo.InvariantCulture))
                return CommandLineToken.Help;

            return CommandLineToken.Invalid;
        }

        /// <summary>
        /// Usage text printed when ParseArgs meets an invalid or help argument, just before it sets
        /// _Abort.
        /// </summary>
        private static void DumpHelp()
        {
            Console.WriteLine("ZenreZa.exe - a command line tool and COM server for receiving");
            Console.WriteLine("                      defib uploads.");
            Console.WriteLine("Usage:");
            Console.WriteLine("-b=[BaudRate]             Sets Baud Rate [9600|38400|115200] for serial port.");
            Console.WriteLine("-c                        Keep absorbing files as the defib sends them.");
            Console.WriteLine("-d=\"[DestinationPath]\"    Sets Destination Path for received files.");
            Console.WriteLine("-p=[SerialPortName]       Sets name of Serial Port on which to receive files.");
            Console.WriteLine("-s                        Silent mode, no output text.");
            Console.WriteLine("-n=[StatusNamedPipe]      Use named pipe for status, control messages.");
            Console.WriteLine("-x                        Diagnostic mode, outputs CSV with stats after upload.");
        }

        /// <summary>
        /// Echoes the final settings, including registry overrides, after every argument is parsed,
        /// so -s suppresses it wherever it appears on the line.
        /// </summary>
        private static void DumpParms()
        {
            if (!_SilentMode)
            {
                Console.WriteLine(string.Format("BaudRate={0}\r\nContinuousMode={1}\r\nPortName={2}\r\n", _BaudRate, _Continuous, _ComPortName));
                Console.WriteLine(string.Format("DestinationPath={0}", _DestPath));
                Console.WriteLine(string.Format("DiagnosticMode = {0}", _DiagnosticMode));
            }
        }
        /// <summary>
        /// Applies arguments left to right, so a repeated switch overwrites the earlier one, then
        /// merges the registry diagnostic settings and echoes the result. Parsing stops at the
        /// first invalid or help argument.
        /// </summary>
        private static void ParseArgs(string[] args)
        {
            foreach (string arg in args)
            {
                string parm = "";
                CommandLineToken token = ParseToken(arg, out parm);

                // After a bad baud rate every later argument is forced to Invalid, so the next one
                // prints help and ends parsing; a bad baud rate as the last argument aborts
                // without printing help.
                if (_Abort)
                    token = CommandLineToken.Invalid;

                switch (token)
                {
                    case (CommandLineToken.DestinationPath):
                        // An empty value from GetParm leaves an empty destination path.
                        _DestPath = parm;
                        // Trailing backslashes are stripped, so "C:\Uploads\" becomes "C:\Uploads"
                        // before paths are combined with it.
                        _DestPath = _DestPath.TrimEnd('\\');
                        break;
                    case (CommandLineToken.ComPort):
                        _ComPortName = parm;
                        break;
                    case (CommandLineToken.Continuous):
                        _Continuous = true;
                        break;
                    case (CommandLineToken.Silent):
                        _SilentMode = true;
                        break;
                    case (CommandLineToken.DiagnosticMode):
                        _DiagnosticMode = true;
                        // -x turns on both summary rows and upload logs unless a non-zero registry
                        // level replaces this below.
                        _LogLevel = LogLevel.SummaryAndLog;
                        break;
                    case (CommandLineToken.BaudRate):
                        try
                        {
                            // Only 9600, 38400 and 115200 are accepted; a non-numeric value or any
                            // other rate lands in the catch and sets _Abort.
                            _BaudRate = int.Parse(parm);
                            if (!(_BaudRate == 9600 || _BaudRate == 38400 || _BaudRate == 115200))
                            {
                                throw new Exception("Bad baud rate");
                            }
                        }
                        catch (Exception)
                        {
                            _Abort = true;
                        }
                        break;
                    case (CommandLineToken.StatusPipe):
                        // The pipe is connected while parsing, before the receiver exists, so
                        // every later status message has a handle to write to.
                        _StatusViaPipe = true;
                        _StatusPipeName = parm;
                        _StatusPipe = NamedPipeWrapper.ConnectToPipe(_StatusPipeName);
                        break;
                    // Help and Invalid both print usage and return at once, skipping the registry
                    // merge and the parameter echo.
                    case (CommandLineToken.Invalid):
                    case (CommandLineToken.Help):
                        DumpHelp();
                        _Abort = true;
                        return;
                    default:
                        break;
                }
            }

            // The registry override for diagnostic mode also sets a log folder path, and the value
            // for it is different than the output folder set by the -d parameter.
            // Also the files written to handle the diagnostic summaries are different than the log files.
            LogLevel registry_log_level = (LogLevel)Convert.ToInt32(Registry.GetValue(REGISTRY_DIAG_OVERRIDE_KEY, REGISTRY_DIAG_OVERRIDE_VALUE, 0));
            // A non-zero registry level always wins; a zero one is used only when -x was absent,
            // so -x with no registry value keeps SummaryAndLog. A missing value reads as the
            // default 0, and a missing key gives null, which Convert.ToInt32 also turns into 0.
            if (((int)registry_log_level > 0) || !_DiagnosticMode)
                _LogLevel = registry_log_level;
            // Any non-zero level forces diagnostic mode on, even without -x.
            if (((int)_LogLevel > 0) || _DiagnosticMode)
            {
                _DiagnosticMode = true;
                // GetValue returns the empty default when the value is absent and null when the
                // key itself is absent, so both cases are checked below.
                _LogFileDirPath = (string)Registry.GetValue(REGISTRY_DIAG_OVERRIDE_KEY, REGISTRY_LOG_FILE_LOCATION_VALUE, "");
                if ((_LogFileDirPath != null) && (_LogFileDirPath != ""))
                {
                    _LogFileDirInfo = new DirectoryInfo(_LogFileDirPath);
                    // The folder is created up front so the summary and upload log files can later
                    // be opened inside it.
                    if (!_LogFileDirInfo.Exists)
                        _LogFileDirInfo.Create();
                }
            }

            DumpParms();

        }

        /// <summary>
        /// Builds and wires a fresh receive chain: serial bytes feed the parser, parser frames and
        /// CRC errors feed the receiver, and the receiver's outgoing headers are transmitted on the
        /// serial port.
        /// </summary>
        static private void SetupReceiver()
        {
            // A second call replaces the whole chain; note that the teardown it runs also closes
            // the status pipe.
            if ((_ZMParser != null) || (_ZMReceiver != null) || (_SerialPort != null))
            {
                TeardownReceiver();
            }

            _ZMParser     = new ZModemParser();
            _ZMReceiver   = new RALBERENModemReceiver();
            _SerialPort   = new SerialPortDriver();

            _SerialPort.BaudRate   = _BaudRate;
            _SerialPort.DataBits   = 8;
            _SerialPort.Parity     = DriverParity.None;
            _SerialPort.StopBits   = 1.0f;
            _SerialPort.PortName   = _ComPortName;

            // All handlers are attached before any Run flag is set below.
            _SerialPort.DataReceived           += _ZMParser.AddByte;
            _SerialPort.ErrorEvent             += _SerialPort_ErrorEvent;
            _ZMParser.DataBlockReceived        += _ZMReceiver.DataBlockReceived;
            _ZMParser.DataBlockCRCError        += _ZMReceiver.DataBlockError;
            _ZMParser.FrameHeaderReceived      += _ZMReceiver.FrameHeaderReceived;
            _ZMParser.FrameHeaderCRCError      += _ZMReceiver.FrameHeaderError;

            _ZMReceiver.ReceivedFilePath     = _DestPath;
            _ZMReceiver.ResetTimeout         = 60000;
            _ZMReceiver.SendFrameHeader      += _SerialPort.TransmitBytes;
            _ZMReceiver.FileReceived         += _ZMReceiver_FileReceived;
            _ZMReceiver.FileReceiveStarting  += _ZMReceiver_FileReceiveStarting;
            _ZMReceiver.ErrorReport          += _ZMReceiver_ErrorReport;
            _ZMReceiver.FileReceiveProgress  += _ZMReceiver_FileReceiveProgress;

            // The log handler is attached only when upload logging is on; otherwise receiver log
            // lines have no subscriber here.
            if (_DiagnosticMode && LogFlagIsSet(LogLevel.UploadLog))
                _ZMReceiver.LogOutput += new RALBERENModemReceiver.LogOutputHandler(_ZMReceiver_LogOutput);

            // Clears any deletion request left over from a previous chain.
            _DeleteFailedUploadFile = false;
            _ZMReceiver.Run  = true;
            _ZMParser.RunState = ZModemParser.ParserControl.AutomaticReceiver;
            // The serial port is started last, after the receiver and parser are running.
            _SerialPort.Run        = true;
        }

        /// <summary>
        /// Shuts down the status pipe and the chain. It runs at the end of Main and from the
        /// console close handler, so each reference is null-checked. Order: close the pipe, cancel
        /// a transfer in flight, close the port, stop the receiver, wait, delete a flagged partial
        /// file, then close the upload log.
        /// </summary>
        static void TeardownReceiver()
        {
            if (_StatusViaPipe)
            {
                // Closing errors are ignored, so a pipe that is already broken or already closed
                // just falls into the empty catch.
                try
                {
                    NamedPipeWrapper.Flush(_StatusPipe);
                    NamedPipeWrapper.Close(_StatusPipe);
                }
                catch (Exception) {}
            }

            // A transfer counts as in flight in any receiver state other than Idle, Finishing or
            // UploadDiagnostics.
            if ((_ZMReceiver != null) &&
                (_ZMReceiver.CurrentState != RALBERENModemReceiver.ReceiverState.Idle) &&
                (_ZMReceiver.CurrentState != RALBERENModemReceiver.ReceiverState.Finishing) &&
                (_ZMReceiver.CurrentState != RALBERENModemReceiver.ReceiverState.UploadDiagnostics))
            {
                // The cancel is only sent while the serial port is still running.
                if ((_SerialPort != null) && (_SerialPort.Run))
                {
                    if (_DiagnosticMode && LogFlagIsSet(LogLevel.Summary))
                    {
                        // Prefers the transfer in progress and falls back to the last completed
                        // transfer.
                        RALBERENModemReceiver.TransferStats stats = _ZMReceiver.LastTransfer;
                        if (_ZMReceiver.CurrentTransfer != null)
                            stats = _ZMReceiver.CurrentTransfer;
                        // When stats exist, the row has AppCancel set to 1 and its file name
                        // prefixed with (CANCEL).
                        WriteTransferReportFile(stats, ByteStreamDriver.ErrorCode.None, RALBERENModemReceiver.Error.Cancelled);
                    }

                    // The partial file is only deleted later, after the port is closed and the
                    // receiver stopped.
                    _DeleteFailedUploadFile = true;
                    // Sends the parser's cancel header to the other end over the still-open port.
                    _SerialPort.TransmitBytes(ZModemParser.GetZCanHeader());

                    // we're totally shutting down, so we won't be able
                    // to pay attention to these guys. That's the expectation
                    // for RALBERENModemReceiver anyway.
                    Thread.Sleep(200);
                }
            }

            else if (_DiagnosticMode && LogFlagIsSet(LogLevel.Summary))
            {
                // With no stats, WriteTransferReportFile adds an app cancel row only when the
                // cancel came from a pipe failure more than 10 seconds after the heartbeat
                // started. Otherwise it adds no row and only creates the file with its header if
                // the file is missing.
                WriteTransferReportFile(null, ByteStreamDriver.ErrorCode.None, RALBERENModemReceiver.Error.Cancelled);
            }

            if (_SerialPort != null)
                _SerialPort.Close();

            if (_ZMReceiver != null)
                _ZMReceiver.Run = false;

            // Waits a second after stopping the port and receiver, before the file is deleted
            // below.
            Thread.Sleep(1000);

            // Deletes the file of the transfer in progress, or of the last transfer when none is
            // in progress; delete errors are ignored.
            if (_DeleteFailedUploadFile)
            {
                _DeleteFailedUploadFile = false;

                if (_ZMReceiver.CurrentTransfer != null)
                {
                    try
                    {
                        FileInfo file = new FileInfo(_ZMReceiver.CurrentTransfer.FileName);
                        file.Delete();
                    }
                    catch (Exception) {}
                }
                else if (_ZMReceiver.LastTransfer != null)
                {
                    try
                    {
                        FileInfo file = new FileInfo(_ZMReceiver.LastTransfer.FileName);
                        file.Delete();
                    }
                    catch (Exception) { }
                }
            }

            // Clearing the references lets a later SetupReceiver start without tearing down again.
            _SerialPort = null;
            _ZMParser = null;
            _ZMReceiver = null;

            // Flush and close the log stream because if the user re-runs without re-pluging into the defib
            // the app will complain bitterly, and we want the files closed when we do the cleanup on app open.
            if ((_LogFileStream != null) && (_LogFileStream.CanWrite))
            {
                _LogFileStream.Flush();
                _LogFileStream.Close();
                _LogFileStream = null;
            }

        }
        /// <summary>
        /// Writes a single heartbeat byte to the status pipe once a second until _CancelViaPipe is
        /// set.
        /// </summary>
        static private void StatusPipeHeartbeatThreadMain()
        {
            byte[] heartbeat = new byte[1];
            heartbeat[0] = (byte)StatusPipeToken.Heartbeat;

            _StatusPipeHeartbeatStartTime = DateTime.Now;
            // Sleeps before each write, so the first heartbeat goes out one second after start.
            while (!_CancelViaPipe)
            {
                Thread.Sleep(1000);
                try
                {
                    NamedPipeWrapper.WriteBytes(_StatusPipe, heartbeat);
                }
                catch (NamedPipeIOException ex)
                {
                    // Only error codes 232 and 6, labelled here as pipe closing and bad handle,
                    // end the session; other write errors are ignored and retried on the next
                    // pass.
                    if (ex.ErrorCode == 232 /*PIPE_CLOSING*/ || ex.ErrorCode == 6 /*BAD_HANDLE*/)
                        _CancelViaPipe = true;
                }
                catch (Exception) {}
            }
        }

        /// <summary>
        /// Sends a 9-byte progress message over the pipe and, in diagnostic mode without -s, prints
        /// progress to the console.
        /// </summary>
        private static void _ZMReceiver_FileReceiveProgress(uint bytes_received, uint file_size)
        {
            if (_StatusViaPipe)
            {
                // Guard against the case where write fails. That Flush
                // call is relatively expensive.
                lock (_StatusPipe)
                {
                    // Layout: token byte, then bytes_received and file_size, each as 4 bytes in
                    // BitConverter's machine byte order.
                    byte[] progress = new byte[(1 + 4 + 4)];
                    progress[0] = (byte)StatusPipeToken.FileReceiveStatus;
                    Array.Copy(BitConverter.GetBytes(bytes_received), 0, progress, 1, 4);
                    Array.Copy(BitConverter.GetBytes(file_size), 0, progress, 5, 4);
                    try
                    {
                        NamedPipeWrapper.WriteBytes(_StatusPipe, progress);
                        NamedPipeWrapper.Flush(_StatusPipe);
                    }
                    catch (NamedPipeIOException ex)
                    {
                        if (ex.ErrorCode == 232)     // PIPE_CLOSING
                            _CancelViaPipe = true;
                    }
                    catch (Exception) {}
                }
            }

            // Console progress appears only in diagnostic, non-silent mode; the pipe message above
            // is sent either way.
            if (_SilentMode || !_DiagnosticMode)
                return;

            float percent = (float)Convert.ToSingle(bytes_received) / (float)Convert.ToSingle(file_size);
            // Prints a percentage line when progress has moved at least 5 points since the last
            // printed value, or when nothing above zero has been printed for this file; otherwise
            // it prints a dot. After printing 10%, 14% gives a dot and 15% prints "Received 15.00%
            // of file".
            if (((percent - _ReceiveProgress) >= 0.05) || (_ReceiveProgress < 0.0000001))
            {
                _ReceiveProgress = percent;
                Console.WriteLine("\r\nReceived {0}% of file", ((percent * 100.0f).ToString("F2")));
            }
            else
                Console.Write(".");

        }

        /// <summary>
        /// Handles serial driver errors; only BadConfiguration is acted on, with a COM port error
        /// summary row and an ErrorNoSerialPort token.
        /// </summary>
        static void _SerialPort_ErrorEvent(ByteStreamDriver.ErrorCode error)
        {
            if (_DiagnosticMode && LogFlagIsSet(LogLevel.Summary) && (error == ByteStreamDriver.ErrorCode.BadConfiguration))
            {
                // We just need the file transfer object to be null so it knows
                // that it had no part in the failure.
                WriteTransferReportFile(null, error, RALBERENModemReceiver.Error.NoError);
            }

            if (_StatusViaPipe)
            {
                switch (error)
                {
                    case (ByteStreamDriver.ErrorCode.BadConfiguration):
                        try
                        {
                            byte[] token = new byte[1] { (byte)StatusPipeToken.ErrorNoSerialPort };
                            NamedPipeWrapper.WriteBytes(_StatusPipe, token);
                            NamedPipeWrapper.Flush(_StatusPipe);
                        }
                        catch (Exception)
                        {
                            // Any failure to report the error over the pipe ends the session.
                            _CancelViaPipe = true;
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Prefixes each receiver log line with the local time as HH:MM:SS.mmm followed by two
        /// spaces, one from each format call, and ends it with CRLF, e.g. "09:05:03.007  entry".
        /// </summary>
        private static void _ZMReceiver_LogOutput(string log_entry)
        {
            if (_DiagnosticMode && LogFlagIsSet(LogLevel.UploadLog) && (_LogFileStream != null))
            {
                DateTime now = DateTime.Now;
                StringBuilder sb = new StringBuilder();

                sb.AppendFormat("{0} ", string.Format("{0}:{1}:{2}.{3} ",
                    now.Hour.ToString("D2"),
                    now.Minute.ToString("D2"),
                    now.Second.ToString("D2"),
                    now.Millisecond.ToString("D3")));
                sb.AppendFormat("{0}\r\n", log_entry);

                AppendAutoReceiveLogFile(sb.ToString());
            }
        }

        private static void AppendAutoReceiveLogFile(string log_line)
        {
            // Write to the log file if available.
            if ((_LogFileStream != null) && (_LogFileStream.CanWrite))
            {
                // ASCII encoding turns characters outside 7-bit ASCII into '?'.
                byte[] bytes = Encoding.ASCII.GetBytes(log_line);
                _LogFileStream.Write(bytes, 0, bytes.Length);
            }

        }

        /// <summary>
        /// Only Timeout errors produce a summary row and a pipe token; every error is printed to
        /// the console in diagnostic, non-silent mode.
        /// </summary>
        private static void _ZMReceiver_ErrorReport(RALBERENModemReceiver.Error code, string message, int arg1, int arg2)
        {
            if (_DiagnosticMode && LogFlagIsSet(LogLevel.Summary) && (code == RALBERENModemReceiver.Error.Timeout))
                WriteTransferReportFile(_ZMReceiver.CurrentTransfer ?? _ZMReceiver.LastTransfer, ByteStreamDriver.ErrorCode.None, RALBERENModemReceiver.Error.Timeout);

            if (_StatusViaPipe)
            {
                switch (code)
                {
                    case (RALBERENModemReceiver.Error.Timeout):
                        try
                        {
                            byte[] token = new byte[1] { (byte)StatusPipeToken.ErrorTimeout };
                            NamedPipeWrapper.WriteBytes(_StatusPipe, token);
                            NamedPipeWrapper.Flush(_StatusPipe);
                            // Deletion at teardown is requested only once the timeout token has
                            // been written and flushed without error.
                            _DeleteFailedUploadFile = true;
                        }
                        catch (Exception)
                        {
                            _CancelViaPipe = true;
                        }
                        break;

                    default:
                        break;
                }
            }

            if (_SilentMode || !_DiagnosticMode)
                return;
            Console.WriteLine(string.Format("\r\nERROR DETECTED: {0}", message));
        }
        /// <summary>
        /// Called when a new file begins: it rotates the upload log, announces the path and size
        /// over the pipe, and resets the completion flag and progress tracking.
        /// </summary>
        private static void _ZMReceiver_FileReceiveStarting(string path, uint file_size)
        {
            if (_DiagnosticMode && LogFlagIsSet(LogLevel.UploadLog))
            {
                // The previous upload's log, if still open, is closed before the new one is
                // chosen.
                if (_LogFileStream != null)
                {
                    _LogFileStream.Flush();
                    _LogFileStream.Close();
                    _LogFileStream = null;
                }

                // With a registry log folder, the log takes the upload's file name in that folder.
                // Otherwise it sits next to the received file, where CleanUpLogFiles later prunes
                // it. The pipe and console still report the received file's path.
                string logPath = path;
                if ((_LogFileDirPath != null) && (_LogFileDirPath != ""))
                {
                    string fileName = Path.GetFileName(path);
                    logPath = Path.Combine(_LogFileDirPath, fileName);
                }

                // The log name is the chosen path with the log extension appended. If that file
                // already exists it is not opened, so _LogFileStream stays null and this upload is
                // not logged.
                _LogFileInfo = new FileInfo(string.Format(FORMAT_UPLOAD_LOG_FILE_NAME, logPath));
                if (!_LogFileInfo.Exists)
                    _LogFileStream = _LogFileInfo.OpenWrite();
            }

            //
            // Send the file path over the status pipe if it is available.
            //
            if (_StatusViaPipe)
            {
                // Guard against the case where writing the filename fails, so
                // the file size message doesn't also fail, and more importantly
                // you don't end up deadlocked writing between the progress
                // message and this one in the other function.
                lock (_StatusPipe)
                {
                    // Token followed by the path in ASCII, one byte per character, with no
                    // terminator, so the message length marks where the path ends; a 20-character
                    // path gives a 21-byte message.
                    byte[] starting = new byte[(1 + path.Length)];
                    starting[0] = (byte)StatusPipeToken.FileReceiveStarting;
                    Array.Copy(Encoding.ASCII.GetBytes(path), 0, starting, 1, path.Length);
                    try
                    {
                        NamedPipeWrapper.WriteBytes(_StatusPipe, starting);
                        NamedPipeWrapper.Flush(_StatusPipe);
                    }
                    catch (Exception)
                    {
                        // Unlike the size write below, any failure here ends the session.
                        _CancelViaPipe = true;
                    }

                    // Then a 5-byte message: the token plus the 4-byte file size.
                    byte[] sizing = new byte[(1 + 4)];
                    sizing[0] = (byte)StatusPipeToken.FileReceiveFileSize;
                    Array.Copy(BitConverter.GetBytes(file_size), 0, sizing, 1, 4);
                    try
                    {
                        NamedPipeWrapper.WriteBytes(_StatusPipe, sizing);
                        NamedPipeWrapper.Flush(_StatusPipe);
                    }
                    catch (NamedPipeIOException ex)
                    {
                        if (ex.ErrorCode == 232)     // PIPE_CLOSING
                            _CancelViaPipe = true;
                    }
                    catch (Exception) {}
                }
            }

            // Clearing the flag keeps Main waiting until this new file finishes.
            _FileReceived = false;
            _ReceiveProgress = 0.0f;
            if (_SilentMode)
                return;
            Console.WriteLine(string.Format("Starting receive of {0} byte file to {1}", file_size, path));
        }

        /// <summary>
        /// Called for a completed file: it closes the file's log, sends the finished token, records
        /// a success summary row and prints the transfer statistics.
        /// </summary>
        private static void _ZMReceiver_FileReceived(RALBERENModemReceiver.TransferStats transfer_completed)
        {
            // Lets Main's loop exit on its next poll unless continuous mode is on.
            _FileReceived = true;

            // The finished upload's log is closed here, so it is complete on disk before teardown.
            if (_LogFileStream != null)
            {
                _LogFileStream.Flush();
                _LogFileStream.Close();
                _LogFileStream = null;
            }

            if (_StatusViaPipe)
            {
                //
                // Send the status pipe a finished token if it is available.
                //
                lock (_StatusPipe)
                {
                    byte[] finished = new byte[(1)];
                    finished[0] = (byte)StatusPipeToken.FileReceiveFinished;
                    try
                    {
                        NamedPipeWrapper.WriteBytes(_StatusPipe, finished);
                        NamedPipeWrapper.Flush(_StatusPipe);
                    }
                    catch (NamedPipeIOException ex)
                    {
                        if (ex.ErrorCode == 232)     // PIPE_CLOSING
                            _CancelViaPipe = true;
                    }
                    catch (Exception) {}
                }
            }

            // Silent mode skips the console output; the success row is written as the cancel
            // and timeout rows are.
            if (_DiagnosticMode && LogFlagIsSet(LogLevel.Summary))
                WriteTransferReportFile(transfer_completed, ByteStreamDriver.ErrorCode.None, RALBERENModemReceiver.Error.NoError);

            // Silent mode skips only the console text below; the pipe message and summary row
            // above are already written.
            if (_SilentMode)
                return;

            Console.WriteLine(string.Format("\r\nFile Receive Complete for {0}:", transfer_completed.FileName));
            Console.WriteLine(string.Format("  Size = {0} bytes", transfer_completed.FileSize));
            Console.WriteLine(string.Format("  Started at {0}", transfer_completed.StartTime));
            Console.WriteLine(string.Format("  Completed {0}", transfer_completed.FinishTime));
            Console.WriteLine(string.Format("  Elapsed Time = {0} seconds", transfer_completed.ElapsedTime));
            Console.WriteLine(string.Format("  Effective Bit Rate (bits/sec) = {0}", transfer_completed.EffectiveBitRate));
            Console.WriteLine(string.Format("  CommunicationLinkQuality = {0}", transfer_completed.CommunicationLinkQuality));
            Console.WriteLine(string.Format("  Total Error Count = {0}", transfer_completed.TotalErrorCount));
            Console.WriteLine(string.Format("  Bad Data Blocks Received = {0}     Good Data Blocks Received = {1}", transfer_completed.BadDataBlocksReceived, transfer_completed.GoodDataBlocksReceived));
            Console.WriteLine(string.Format("  Bad Headers Received = {0}      Good Headers Received = {1}", transfer_completed.BadHeadersReceived, transfer_completed.GoodHeadersReceived));
            Console.WriteLine(string.Format("  Long Defib Silences = {0}      Defib Repositions = {1}", transfer_completed.DefibLongSilenceCount, transfer_completed.DefibInitiatedRepositions));

        }

        /// <summary>
        /// Deletes upload logs in _DestPath whose last write is at least 14 days old; a registry
        /// log folder is not scanned. A log written 15 days ago is removed and one from 13 days ago
        /// stays.
        /// </summary>
        private static void CleanUpLogFiles()
        {
            DirectoryInfo dir = new DirectoryInfo(_DestPath);
            if (dir.Exists)
            {
                // Formatting the name with "*" as the path gives a pattern that matches any file
                // carrying the log extension.
                FileInfo[] dir_listing = dir.GetFiles(string.Format(FORMAT_UPLOAD_LOG_FILE_NAME, "*"));
                if (dir_listing != null)
                {
                    // The cutoff is taken in UTC and compared with each file's UTC write time.
                    DateTime expire_time = DateTime.UtcNow.AddHours(LOG_FILE_EXPIRATION_TIME_HOURS);
                    foreach (FileInfo log_file in dir_listing)
                    {
                        if (log_file.LastWriteTimeUtc <= expire_time)
                            log_file.Delete();
                    }
                }
            }
        }
        /// <summary>
        /// Windows console control registration; Main adds OnConsoleClosing through it.
        /// </summary>
        [DllImport("Kernel32")]
        public static extern bool SetConsoleCtrlHandler(HandlerRoutine Handler, bool Add);

        // A delegate type to be used as the handler routine
        // for SetConsoleCtrlHandler.
        public delegate bool HandlerRoutine(CtrlTypes CtrlType);

        // An enumerated type for the control messages
        // sent to the handler routine.
        public enum CtrlTypes
        {
            /// <summary>
            /// Values follow the Windows control event codes, which skip 3 and 4, so LOGOFF is set
            /// explicitly to 5 and SHUTDOWN follows as 6.
            /// </summary>
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT,
            CTRL_CLOSE_EVENT,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT
        }

        /// <summary>
        /// Parses arguments, registers the close handler, prunes old logs, starts the receiver and
        /// the optional heartbeat, then polls until done and tears down.
        /// </summary>
        private static void Main(string[] args)
        {
            ParseArgs(args);
            if (_Abort)
                return;

            HandlerRoutine hr = new HandlerRoutine(OnConsoleClosing);
            // The handler is registered only on NT-family Windows.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                SetConsoleCtrlHandler(hr, true);

            // Pruning runs before any new upload log is opened.
            CleanUpLogFiles();

            SetupReceiver();

            if (_StatusViaPipe)
            {
                // A background thread doesn't hold the process open; it ends itself once
                // _CancelViaPipe is set.
                Thread thread = new Thread(StatusPipeHeartbeatThreadMain);
                thread.Name = "StatusPipeHeartbeatThread";
                thread.IsBackground = true;
                thread.Start();
            }

            // Polls every 10 ms. _CancelViaPipe only changes on pipe failures, so without -n the
            // loop exits only after a file arrives in non-continuous mode; with -c it runs until
            // the console is closed.
            do
            {
                Thread.Sleep(10);
                // "Absorbs" new files forever.
                // This must have a break condition because when cleaning
                // up we also want to get rid of the thread that handles the
                // heartbeat to the GUI client.
                if (!_Continuous && _FileReceived)
                    break;

            } while (!_CancelViaPipe);

            Thread.Sleep(500);
            TeardownReceiver();
            // Keeps the delegate reachable until Main ends, so the native handler still points at
            // a live callback.
            GC.KeepAlive(hr);
        }

        /// <summary>
        /// Runs on Ctrl+C, Ctrl+Break or console close; returning false passes the event on to the
        /// next handler, normally the default one that ends the process, after teardown is done.
        /// </summary>
        static bool OnConsoleClosing(CtrlTypes type_of_close)
        {
            TeardownReceiver();
            return false;
        }

        /// <summary>
        /// Returns the Base64 SHA-1 of the received file, 28 characters for the 20-byte digest, or
        /// "NO HASH" if the file is missing or can't be read.
        /// </summary>
        static string GetHashForTransfer(string file_name)
        {
            FileInfo transferred_file = new FileInfo(file_name);
            if (!transferred_file.Exists)
                return "NO HASH";

            // Compute SHA1 hash.
            SHA1 hasher = null;
            byte[] hash = null;
            try
            {
                using (FileStream stream = transferred_file.OpenRead())
                {
                    hasher = SHA1.Create();
                    hash = hasher.ComputeHash(stream);
                }
            }
            catch (Exception)
            {
                return "NO HASH";
            }

            return Convert.ToBase64String(hash);
        }

        static void WriteStringToStream(FileStream stream, string out_string)
        {
            // You might think Unicode here, but the Excel or Email import stuff
            // doesn't grok it.
            byte[] out_bytes = Encoding.ASCII.GetBytes(out_string);
            stream.Write(out_bytes, 0, out_bytes.Length);
        }

        /// <summary>
        /// Appends one CSV row to the summary file, first creating the file with a 19-column header
        /// if needed. The row is a COM port error, an app cancel with no transfer, or one built
        /// from transfer_stats; any other mix of inputs adds no row. All exceptions are swallowed.
        /// </summary>
        static void WriteTransferReportFile(RALBERENModemReceiver.TransferStats transfer_stats,
                                                ByteStreamDriver.ErrorCode com_port_fatal_error,
                                                RALBERENModemReceiver.Error receiver_fatal_error)
        {
            FileInfo      report_file = null;
            FileStream    report_stream = null;
            // Time since the heartbeat started, used to ignore a pipe cancel in the first 10
            // seconds.
            TimeSpan      heartbeat_time = DateTime.Now - _StatusPipeHeartbeatStartTime;

            try
            {
                string summaryPath;
                // The summary goes in the registry log folder when one is set, otherwise in the
                // destination folder.
                if ((_LogFileDirPath != null) && (_LogFileDirPath != ""))
                    summaryPath = Path.Combine(_LogFileDirPath, CSV_SUMMARY_FILE_NAME);
                else
                    summaryPath = Path.Combine(_DestPath, CSV_SUMMARY_FILE_NAME);

                report_file = new FileInfo(summaryPath);
                if (!report_file.Exists)
                {
                    // A new file gets the header line first, which leaves the stream at its end.
                    report_stream = report_file.OpenWrite();
                    WriteStringToStream(report_stream, "FileName,");
                    WriteStringToStream(report_stream, "FileSize,");
                    WriteStringToStream(report_stream, "StartTime,");
                    WriteStringToStream(report_stream, "FinishTime,");
                    WriteStringToStream(report_stream, "ElapsedTime,");
                    WriteStringToStream(report_stream, "EffectiveBitRate,");
                    WriteStringToStream(report_stream, "ComPortFailure,");
                    WriteStringToStream(report_stream, "ReceiverTimedOut,");
                    WriteStringToStream(report_stream, "AppCancel,");
                    WriteStringToStream(report_stream, "TotalErrorCount,");
                    WriteStringToStream(report_stream, "BadDataBlocksReceived,");
                    WriteStringToStream(report_stream, "BadHeadersReceived,");
                    WriteStringToStream(report_stream, "GoodDataBlocksReceived,");
                    WriteStringToStream(report_stream, "GoodHeadersReceived,");
                    WriteStringToStream(report_stream, "ReceiverInitiatedRepositions,");
                    WriteStringToStream(report_stream, "DefibInitiatedRepositions,");
                    WriteStringToStream(report_stream, "DefibLongSilenceCount,");
                    WriteStringToStream(report_stream, "CommunicationLinkQuality,");
                    WriteStringToStream(report_stream, "FileHash");
                    WriteStringToStream(report_stream, "\r\n");
                }
                else
                    report_stream = report_file.OpenWrite();

                // COM port row: ComPortFailure is 1, both times are now, counts and rates are zero
                // and the hash is "NO HASH".
                if (com_port_fatal_error == ByteStreamDriver.ErrorCode.BadConfiguration)
                {
                    report_stream.Position = report_stream.Length;

                    string out_string = string.Format("COM PORT ERROR ON {0},", _ComPortName);
                    WriteStringToStream(report_stream, out_string);

                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, DateTime.Now.ToString() + ",");
                    WriteStringToStream(report_stream, DateTime.Now.ToString() + ",");
                    WriteStringToStream(report_stream, 0.0.ToString("F4") + ",");
                    WriteStringToStream(report_stream, 0.0.ToString("F2") + ",");
                    WriteStringToStream(report_stream, 1.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.0.ToString("F4") + ",");
                    WriteStringToStream(report_stream, "NO HASH");
                    WriteStringToStream(report_stream, "\r\n");
                }
                else if(receiver_fatal_error == RALBERENModemReceiver.Error.Cancelled && transfer_stats == null
                        && _CancelViaPipe == true && heartbeat_time.TotalSeconds > 10)
                {
                    // App cancel row: needs a Cancelled error, no stats, a pipe-triggered cancel
                    // and a heartbeat running over 10 seconds; AppCancel is the only flag set.
                    report_stream.Position = report_stream.Length;

                    string out_string = "APP INITIATED CANCEL,";
                    WriteStringToStream(report_stream, out_string);

                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, DateTime.Now.ToString() + ",");
                    WriteStringToStream(report_stream, DateTime.Now.ToString() + ",");
                    WriteStringToStream(report_stream, 0.0.ToString("F4") + ",");
                    WriteStringToStream(report_stream, 0.0.ToString("F2") + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 1.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, 0.0.ToString("F4") + ",");
                    WriteStringToStream(report_stream, "NO HASH");
                    WriteStringToStream(report_stream, "\r\n");
                }
                else if (transfer_stats != null)
                {
                    report_stream.Position = report_stream.Length;
                    // A cancelled transfer's file name gets the (CANCEL) prefix inside the same
                    // field, not as an extra column.
                    if (receiver_fatal_error == RALBERENModemReceiver.Error.Cancelled)
                        WriteStringToStream(report_stream, "(CANCEL)");
                    WriteStringToStream(report_stream, transfer_stats.FileName + ",");
                    WriteStringToStream(report_stream, transfer_stats.FileSize.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.StartTime.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.FinishTime.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.ElapsedTime.ToString("F4") + ",");
                    WriteStringToStream(report_stream, transfer_stats.EffectiveBitRate.ToString("F2") + ",");

                    // ComPortFailure is always 0 here; the timeout and cancel columns come from
                    // receiver_fatal_error.
                    WriteStringToStream(report_stream, 0.ToString() + ",");
                    WriteStringToStream(report_stream, (receiver_fatal_error == RALBERENModemReceiver.Error.Timeout) ? 1.ToString() + "," : 0.ToString() + ",");
                    WriteStringToStream(report_stream, (receiver_fatal_error == RALBERENModemReceiver.Error.Cancelled) ? 1.ToString() + "," : 0.ToString() + ",");

                    WriteStringToStream(report_stream, transfer_stats.TotalErrorCount.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.BadDataBlocksReceived.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.BadHeadersReceived.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.GoodDataBlocksReceived.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.GoodHeadersReceived.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.ReceiverInitiatedRepositions.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.DefibInitiatedRepositions.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.DefibLongSilenceCount.ToString() + ",");
                    WriteStringToStream(report_stream, transfer_stats.CommunicationLinkQuality.ToString("F4") + ",");
                    // The hash reads the file as it is at this moment, so for a cancel or timeout
                    // it covers only the bytes written so far.
                    WriteStringToStream(report_stream, GetHashForTransfer(transfer_stats.FileName));
                    WriteStringToStream(report_stream, "\r\n");
                }

            }
            catch(Exception){}
            finally
            {
                // The stream is flushed and closed even after a failed write; if opening failed it
                // stays null and no row is written.
                if (report_stream != null)
                {
                    report_stream.Flush();
                    report_stream.Close();
                }
            }
        }
    }  
}
