using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// The <see cref="ByteStreamLogger"/>class is used by the Communications layer to write bytes sent and received to
    /// disk as a byte array. The log file object created must be closed or disposed via a reference to write all bytes
    /// held in the memory cache and flush them to the file.
    /// </summary>
    /// <datemodified>9/3/12</datemodified>
    public class ByteStreamLogger : IDisposable
    {
        #region " Types, enums, delegates, and structures

        /// <summary>
        /// Special tags inserted in the file to indicate the next byte block. Tag values impact the file structure -- changing
        /// a tag value will make previously written log files incompatible.
        /// </summary>
        /// <datemodified>9/17/12</datemodified>
        public enum TokenTag : byte
        {
            /// <summary>
            /// Zero marks an invalid block. The parser throws when it reads it, so no entry type
            /// may use this value.
            /// </summary>
            Unknown = 0,
            /// <summary>
            /// Checkpoint occurs at every instance of overrun of time delta of <see cref="UInt16"/>. The next 8 bytes
            /// hold the long value of DateTime.ToBinary().
            /// </summary>
            Checkpoint = 17,
            /// <summary>
            /// Message sent.
            /// </summary>
            SendByte = 34,
            /// <summary>
            /// Message received.
            /// </summary>
            ReceiveByte = 51,
            /// <summary>
            /// Human-readable string.
            /// </summary>
            LogString = 68
        }

        /// <summary>
        /// Defines the parser's method for advising calling code of updated file-read status. If the event handler returns
        /// True, parser continues. If False, the stream is closed and excecution returned to caller.
        /// </summary>
        /// <param name="percent_complete">Values range 0 - 100.0</param>
        /// <returns>True to continue logfile processing, false to abort.</returns>
        /// <datemodified>9/24/12</datemodified>
        public delegate bool ParserProgressCallback(double percent_complete);

        /// <summary>
        /// Structure of a checkpoint log entry. Records the local time in Ticks. 
        /// </summary>
        /// <datemodified>9/17/12</datemodified>
        public struct LoggedCheckpoint
        {
            /// <summary>
            /// Tag value identifying the next block as a checkpoint.
            /// </summary>
            public const TokenTag Tag = TokenTag.Checkpoint;

            /// <summary>
            /// Data field length of a logged byte array. Tag is not counted in length.
            /// </summary>
            public const int Length = 8;

            /// <summary>
            /// Timestamp for this checkpoint.
            /// </summary>
            public DateTime TimeStamp;

            /// <summary>
            /// Instantiates structure from time.
            /// </summary>
            /// <param name="time_stamp"></param>
            /// <datemodified>9/17/12</datemodified>
            public LoggedCheckpoint(DateTime time_stamp)
            {
                // Only the timestamp is stored. The tag and the 8-byte length are constants, so a
                // checkpoint always serializes to 9 bytes.
                this.TimeStamp = time_stamp;
            }

            /// <summary>
            /// Human-readable string.
            /// </summary>
            /// <returns></returns>
            /// <datemodified>9/12/12</datemodified>
            public override string ToString()
            {
                // The date part is dropped, so checkpoints from different days that share a clock
                // time print the same.
                return String.Format("{0} ", String.Format("{0}:{1}:{2}.{3} ",
                    this.TimeStamp.Hour.ToString("D2"),
                    this.TimeStamp.Minute.ToString("D2"),
                    this.TimeStamp.Second.ToString("D2"),
                    this.TimeStamp.Millisecond.ToString("D3")));
            }

            /// <summary>
            /// Serialized byte array of object. Automatically includes tag as first byte. Setting
            /// requires a byte array of length o 8.
            /// </summary>
            /// <datemodified>9/17/12</datemodified>
            public byte[] Raw
            {
                get
                {
                    // The layout is TAG followed by the 8 bytes of DateTime.ToBinary in
                    // BitConverter byte order. The file therefore depends on the endianness of the
                    // writing machine.
                    byte[] token = new byte[LoggedCheckpoint.Length + 1];
                    token[0] = (byte)LoggedCheckpoint.Tag;
                    // ToBinary keeps the DateTimeKind along with the ticks, so FromBinary in the
                    // setter restores the same kind.
                    byte[] datetime = BitConverter.GetBytes(this.TimeStamp.ToBinary());
                    Array.Copy(datetime, 0, token, 1, datetime.Length);
                    return token;
                }
                set
                {
                    // The setter takes the data field without the tag. Only the first 8 bytes are
                    // read, and any extra bytes are ignored.
                    if (value.Length < 8)
                        throw new ArgumentException("Not enough bytes for LoggedCheckpoint");

                    this.TimeStamp = DateTime.FromBinary(BitConverter.ToInt64(value, 0));
                }
            }

        } // Struct LoggedCheckpoint

        /// <summary>
        /// Structure of a log string entry.
        /// </summary>
        /// <datemodified>4/10/2012</datemodified>
        public struct LoggedString
        {

            /// <summary>
            /// Tag value identifying the block as a log string.
            /// </summary>
            public const TokenTag Tag = TokenTag.LogString;

            /// <summary>
            /// Timestamp of the entry. Not saved, but reconstructed by parser based on prior checkpoint time. This value is
            /// not accurate and should be used for relative display only.
            /// </summary>
            public DateTime TimeStamp;
            /// <summary>
            /// Time delta, in milliseconds, from prior CP. Must be <64K.
            /// </summary>
            public UInt16 DeltaTime;
            /// <summary>
            /// ASCII string. Max length 64K - 2 characters.
            /// </summary>
            public string Value;
            /// <summary>
            /// Byte length including delta time value of data field. Not necessarily equal to length or Value + 2.
            /// </summary>
            public int Length;

            /// <summary>
            /// Instantiates logged byte structure.
            /// </summary>
            /// <param name="delta_time">Milliseconds since prior overrun. Must be <64k.</param>
            /// <param name="value">ASCII value of byte logged.</param>
            /// <datemodified>4/10/2012</datemodified>
            public LoggedString(UInt16 delta_time, string value)
            {
                // Length counts the 2 delta-time bytes plus the ASCII byte count. For example,
                // "OK" gives 2 + 2 = 4. Characters outside ASCII encode as one byte each, so
                // Length stays 2 + Value.Length.
                this.Length = 2 + Encoding.ASCII.GetBytes(value).Length;
                this.DeltaTime = delta_time;
                this.Value = value;
                this.TimeStamp = DateTime.MinValue;
            }

            /// <summary>
            /// Human-readable string.
            /// </summary>
            /// <returns></returns>
            /// <datemodified>4/10/2012</datemodified>
            public override string ToString()
            {
                return String.Format("{0} {1}", String.Format("{0}:{1}:{2}.{3} ",
                    this.TimeStamp.Hour.ToString("D2"),
                    this.TimeStamp.Minute.ToString("D2"),
                    this.TimeStamp.Second.ToString("D2"),
                    this.TimeStamp.Millisecond.ToString("D3")), this.Value);
            }

            /// <summary>
            /// Serialized byte array of object. In the format TAG | LENGTH | DT | VALUE. Length is equal to byte length
            /// of string + 2 (no null termination included in file). Setting requires a byte array at least 2 bytes long.
            /// </summary>
            /// <datemodified>4/10/2012</datemodified>
            public byte[] Raw
            {
                get
                {
                    // The layout is TAG (1) | Length as Int32 (4) | DeltaTime (2) | ASCII text.
                    // For example, "OK" gives 5 + 4 = 9 bytes. Length is written before the delta
                    // time, which lets the parser size the rest of the block.
                    byte[] token = new byte[5 + this.Length];
                    token[0] = (byte)LoggedString.Tag;
                    // Length is an int, so it occupies 4 bytes here. The parser reads exactly 4
                    // bytes back with ToInt32.
                    byte[] length = BitConverter.GetBytes(this.Length);
                    byte[] delta_time = BitConverter.GetBytes(this.DeltaTime);
                    byte[] value = Encoding.ASCII.GetBytes(this.Value);
                    Array.Copy(length, 0, token, 1, length.Length);
                    Array.Copy(delta_time, 0, token, 1 + length.Length, delta_time.Length);
                    Array.Copy(value, 0, token, 1 + length.Length + delta_time.Length, value.Length);
                    return token;
                }
                set
                {
                    // The setter takes DeltaTime plus the text, without the tag or the length
                    // prefix. Exactly 2 bytes gives an empty string.
                    if (value.Length < 2)
                        throw new ArgumentException("Not enough bytes for LoggedString");

                    this.DeltaTime = BitConverter.ToUInt16(value, 0);
                    int value_length = value.Length - 2;
                    // Length is reset from the buffer size, so it still counts the 2 delta-time
                    // bytes and matches what the constructor computes.
                    this.Length = value.Length;
                    this.Value = Encoding.ASCII.GetString(value, 2, value_length);
                    this.TimeStamp = DateTime.MinValue;
                }
            }

        } // Struct LoggedString

        /// <summary>
        /// Structure of a logged byte.
        /// </summary>
        /// <datemodified>10/22/12</datemodified>
        public struct LoggedByte
        {
            /// <summary>
            /// Data field length of a logged byte array. Tag is not counted in length.
            /// </summary>
            public const int Length = 3;
            /// <summary>
            /// Tag used in file to indicate log entry. Send and Receive bytes have different tag values.
            /// </summary>
            public TokenTag Tag;
            /// <summary>
            /// Timestamp of the entry. Not saved, but reconstructed by parser based on prior checkpoint time. This value is
            /// not accurate and should be used for relative display only.
            /// </summary>
            public DateTime TimeStamp;
            /// <summary>
            /// Time delta, in milliseconds, from prior CP. Must be less than 64K.
            /// </summary>
            public UInt16 DeltaTime;
            /// <summary>
            /// Char value. Any value permitted including null.
            /// </summary>
            public byte Value;

            /// <summary>
            /// Instantiates logged byte structure.
            /// </summary>
            /// <param name="tag"><see cref="TokenTag"/>Log entry direction. Send or receive only.</param>
            /// <param name="delta_time">Milliseconds since prior overrun. Must be less than 64k.</param>
            /// <param name="value">ASCII value of byte logged.</param>
            /// <datemodified>10/22/12</datemodified>
            public LoggedByte(TokenTag tag, UInt16 delta_time, byte value)
            {
                this.Tag = tag;
                this.DeltaTime = delta_time;
                this.Value = value;
                this.TimeStamp = DateTime.MinValue;
            }

            /// <summary>
            /// Human-readable string.
            /// </summary>
            /// <returns></returns>
            /// <datemodified>4/10/2012</datemodified>
            public override string ToString()
            {
                // Printable ASCII, bytes 32 through 126, print as characters and everything else
                // prints as '.'.
                bool byte_available_for_ascii = (this.Value > 31 && this.Value < 127) ? true : false;
                char ascii_char = byte_available_for_ascii ? Convert.ToChar(this.Value) : '.';

                return String.Format("{0}   0x{1}   {2}",
                    String.Format("{0}:{1}:{2}.{3}", this.TimeStamp.Hour.ToString("D2"),
                    this.TimeStamp.Minute.ToString("D2"),
                    this.TimeStamp.Second.ToString("D2"),
                    this.TimeStamp.Millisecond.ToString("D3")),
                    this.Value.ToString("X2"),
                    ascii_char);
            }

            /// <summary>
            /// Serialized byte array of object. Automatically includes tag as first byte. Setting
            /// requires a byte array at least 3 bytes long.
            /// </summary>
            /// <datemodified>4/10/2012</datemodified>
            public byte[] Raw
            {
                get
                {
                    // The layout is TAG | DeltaTime (2) | Value, which is 4 bytes with the tag.
                    // Length counts only the 3 bytes after the tag.
                    byte[] delta_time = BitConverter.GetBytes(this.DeltaTime);
                    byte[] token = new byte[1 + delta_time.Length + 1];
                    token[0] = (byte)this.Tag;
                    Array.Copy(delta_time, 0, token, 1, delta_time.Length);
                    token[1 + delta_time.Length] = this.Value;
                    return token;
                }
                set
                {
                    if (value.Length < 3)
                        throw new ArgumentException("Not enough bytes for LoggedByte");

                    // The setter expects the data field without the tag, so the delta time sits at
                    // offset 0 and the value at offset 2. The Tag field is left unchanged, and the
                    // parser assigns it afterwards.
                    this.DeltaTime = BitConverter.ToUInt16(value, 0);
                    this.Value = value[2];
                    this.TimeStamp = DateTime.MinValue;
                }
            }
        } // Struct LoggedByte
        
        #endregion // " Types, enums, delegates, and structures

        #region " Fields "

        /// <summary>
        /// Header written at the start of every log file.
        /// </summary>
        public const string FILE_HEADER_TOKEN = "ByteLog:v1.0.00:";

        /// <summary>
        /// Descriptive filename of logfile that is currently open for writing. Implementor of this class is responsible
        /// for closing the file to commit data. Reopen of a second file does not have to close first file, but additional
        /// bytes logged will go to the new file.
        /// </summary>
        private string _FileName;
        /// <summary>
        /// Folder path. Does not include name. Implementor of this class is responsible
        /// for closing the file to commit data. Reopen of a second file does not have to close first file, but additional
        /// bytes logged will go to the new file.
        /// </summary>
        private string _FilePath;

        /// <summary>
        /// FileInfo for writing file.
        /// </summary>
        private FileInfo _LogFile;

        /// <summary>
        /// Write only stream for logging. Automatically initialized by constructor.
        /// </summary>
        private FileStream _LogStream;

        /// <summary>
        /// Reader parses a file into structures and caches lists. 
        /// </summary>
        private List<LoggedCheckpoint> _ParsedCheckpoints;
        private List<LoggedByte> _ParsedSentBytes;
        private List<LoggedByte> _ParsedReceivedBytes;
        private List<LoggedString> _ParsedStrings;
        /// <summary>
        /// This is the base time that writer deltas are measured from. While it is MinValue, the
        /// first logged entry always exceeds the 16-bit range and forces a checkpoint.
        /// </summary>
        DateTime _CheckpointTime = DateTime.MinValue;

        #endregion //  " Fields "

        #region " Properties "

        /// <summary>
        /// Get and Set filename to log file.
        /// </summary>
        /// <datemodified>10/30/12</datemodified>
        public string FileName
        {
            get
            {
                return _FileName;
            }
            set
            {
                _FileName = value;
                // Changing the name reopens the stream at once with the current path, so _FilePath
                // must already be set.
                ResetWriteFileStream(); // Close existing logfile and set new stream.
            }
        }

        /// <summary>
        /// Get and Set log file location folder path, not including filename.
        /// </summary>
        /// <datemodified>10/30/12</datemodified>
        public string FilePath
        {
            get
            {
                return _FilePath;
            }
            set
            {
                _FilePath = value;
                // Changing the path reopens the stream with the current file name.
                ResetWriteFileStream();
            }
        }

        /// <summary>
        /// Get all checkpoint timestamps in logged file, in file order.
        /// </summary>
        /// <datemodified>9/12/2012</datemodified>
        public List<LoggedCheckpoint> ParsedCheckpoints
        {
            get { return _ParsedCheckpoints; }
        }

        /// <summary>
        /// Get all bytes sent in a logged file.
        /// </summary>
        /// <datemodified>9/12/2012</datemodified>
        public List<LoggedByte> ParsedSentBytes
        {
            get { return _ParsedSentBytes; }
        }

        /// <summary>
        /// Get all bytes received in a logged file.
        /// </summary>
        /// <datemodified>9/12/2012</datemodified>
        public List<LoggedByte> ParsedReceivedBytes
        {
            get { return _ParsedReceivedBytes; }
        }

        /// <summary>
        /// Get all strings logged in a logged file.
        /// </summary>
        /// <datemodified>4/11/2012</datemodified>
        public List<LoggedString> ParsedStrings
        {
            get { return _ParsedStrings; }
        }


        #endregion // Properties

        #region " Procedures and functions "

        /// <summary>
        /// Takes log folder path (without name), and the file name, and instantiates a logger object
        /// that opens a write stream to the file and begins writing control codes for delta time and 
        /// byte value.
        /// </summary>
        /// <param name="folder_path"></param>
        /// <param name="file_name"></param>
        /// <datemodified>10/30/2012</datemodified>
        public ByteStreamLogger(string folder_path, string file_name)
        {
            _FilePath = folder_path;
            _FileName = file_name;
            // The stream opens here, so the file exists and is writable from construction onward.
            ResetWriteFileStream();
        }

        /// <summary>
        /// Instantiates log object and indicates read only class. Use a second method to parse to field lists.
        /// </summary>
        /// <param name="read_log"></param>
        /// <datemodified>9/12/2012</datemodified>
        public ByteStreamLogger(bool read_log)
        {
            // If called with false parameter, throw execption.
            if (!read_log)
                throw new ApplicationException("Must specify path and name in overloaded constructor for write access.");
        }


        /// <summary>
        /// Parses an existing byte log file into timestamp marks and log entries. Splits up timestamps in the form of checkpoints
        /// of times when the delta time was a value greater than 64K and calculates a list of timestamps that can be used as
        /// reference points tha precede received messages.
        /// </summary>
        /// <param name="full_path">Path and file name.</param>
        /// <datemodified>9/12/2012</datemodified>
        public void ParseExistingLogfile(string full_path, ParserProgressCallback progress_callback)
        {
            // A missing file returns without error and leaves the parsed lists as they were,
            // possibly null.
            FileInfo f = new FileInfo(full_path);

            if (f.Exists)
            {
                using (FileStream s = f.OpenRead())
                {
                    // Read header bytes and check for correct format.
                    byte[] buffer = new byte[FILE_HEADER_TOKEN.Length];
                    // The return value of Read is not checked. A file shorter than the header
                    // leaves trailing zeros in the buffer, and the comparison then fails.
                    s.Read(buffer, 0, buffer.Length);

                    if (Encoding.ASCII.GetString(buffer) != FILE_HEADER_TOKEN)
                        throw new ApplicationException("Invalid file header in alledged log file.");

                    // Initialize storage
                    _ParsedCheckpoints = new List<LoggedCheckpoint>();
                    _ParsedSentBytes = new List<LoggedByte>();
                    _ParsedReceivedBytes = new List<LoggedByte>();
                    _ParsedStrings = new List<LoggedString>();

                    // Entries before the first checkpoint are timed from MinValue plus their
                    // delta.
                    DateTime cp_time = DateTime.MinValue; // segment line time, set with each checkpoint entry.

                    while (s.Position < s.Length)
                    {
                        // Update calling code if requested.
                        if (progress_callback != null)
                        {
                            // Position counts bytes already consumed, so the percentage reaches
                            // 100 only after the last block is read.
                            double pct = Convert.ToDouble(s.Position) * 100.0d / Convert.ToDouble(s.Length);
                            if (pct >= 0 && pct <= 100)
                                if (!progress_callback(pct))
                                    break;
                        }
                     
                        // Keep the UI responsive.
                        System.Windows.Forms.Application.DoEvents();

                        // Parse block and add to checkpoint or byte log list.
                        TokenTag tag = (TokenTag)((byte)s.ReadByte());

                        switch (tag)
                        {
                            case TokenTag.Unknown:
                                throw new ApplicationException("Invalid token found in log file.");

                            case TokenTag.Checkpoint:
                                LoggedCheckpoint cp = new LoggedCheckpoint();
                                buffer = new byte[LoggedCheckpoint.Length];
                                s.Read(buffer, 0, buffer.Length);
                                cp.Raw = buffer;
                                cp_time = cp.TimeStamp;
                                _ParsedCheckpoints.Add(cp);
                                break;

                            case TokenTag.LogString:
                                LoggedString ls = new LoggedString();
                                // length + delta time are bundled
                                buffer = new byte[4];
                                s.Read(buffer, 0, buffer.Length);
                                // Length counts delta time plus text, so it is at least 2 for a
                                // valid block, as the Raw setter requires.
                                int length = BitConverter.ToInt32(buffer, 0);

                                // assign datum that came just before.
                                buffer = new byte[length];
                                s.Read(buffer, 0, buffer.Length);
                                ls.Raw = buffer;
                                ls.TimeStamp = cp_time;
                                // The timestamp is the last checkpoint plus the delta. Because the
                                // writer never exceeds 65535 ms between checkpoints, each entry
                                // lands at most about 65.5 seconds after its checkpoint.
                                ls.TimeStamp = ls.TimeStamp.AddMilliseconds(Convert.ToDouble(ls.DeltaTime));
                                _ParsedStrings.Add(ls);
                                break;

                            case TokenTag.ReceiveByte:
                                LoggedByte rx = new LoggedByte();
                                buffer = new byte[LoggedByte.Length];
                                s.Read(buffer, 0, buffer.Length);
                                rx.Raw = buffer;
                                rx.TimeStamp = cp_time; 
                                rx.TimeStamp = rx.TimeStamp.AddMilliseconds(Convert.ToDouble(rx.DeltaTime));
                                // The tag is set after Raw, because the Raw setter does not carry
                                // a tag.
                                rx.Tag = tag;
                                _ParsedReceivedBytes.Add(rx);
                                break;

                            case TokenTag.SendByte:
                                LoggedByte tx = new LoggedByte();
                                buffer = new byte[LoggedByte.Length];
                                s.Read(buffer, 0, buffer.Length);
                                tx.Raw = buffer;
                                tx.TimeStamp = cp_time;
                                tx.TimeStamp = tx.TimeStamp.AddMilliseconds(Convert.ToDouble(tx.DeltaTime));
                                tx.Tag = tag;
                                _ParsedSentBytes.Add(tx);
                                break;

                            default:
                                throw new ApplicationException("Invalid token found in log file.");
                        }

                    } // While block


                } // using file stream

            }


        }

        /// <summary>
        /// Closes and reopens the write file stream to the file name and folder path.
        /// </summary>
        /// <datemodified>9/12/2012</datemodified>
        private void ResetWriteFileStream()
        {
            // Close existing stream/file.
            if (_LogStream != null && _LogStream.CanWrite)
            {
                // The flush before Close makes sure cached bytes reach the old file before the
                // stream reference is replaced.
                _LogStream.Flush();
                _LogStream.Close();
            }

            // Open and add file header.
            _LogFile = new FileInfo(Path.Combine(_FilePath, _FileName));

            // A new file starts with the header. An existing file is appended to, and gets the
            // header only when it is empty, so the parser finds one header at its start.
            if (!_LogFile.Exists)
            {
                _LogStream = _LogFile.OpenWrite();
                byte[] buffer = Encoding.ASCII.GetBytes(FILE_HEADER_TOKEN);
                _LogStream.Write(buffer, 0, buffer.Length);
            }
            else
            {
                _LogStream = _LogFile.OpenWrite();
                // OpenWrite starts at offset 0 and would overwrite earlier entries, so the seek
                // appends instead.
                _LogStream.Seek(0, SeekOrigin.End);
                byte[] buffer = Encoding.ASCII.GetBytes(FILE_HEADER_TOKEN);
                if (_LogStream.Length == 0)
                    _LogStream.Write(buffer, 0, buffer.Length);
            }
        }

        /// <summary>
        /// Pushes a delta-time checkpoint to file stream.
        /// </summary>
        /// <param name="log_time"></param>
        /// <datemodified>9/12/2012</datemodified>
        private void WriteCheckpoint(DateTime log_time)
        {
            LoggedCheckpoint cp = new LoggedCheckpoint(log_time);
            byte[] cp_buffer = cp.Raw;
            _LogStream.Write(cp_buffer, 0, cp_buffer.Length);
            // Later deltas are measured from this time, so the checkpoint must be written before
            // the entry that uses dt = 0.
            _CheckpointTime = log_time;
        }

        /// <summary>
        /// Pushes a string to log file.
        /// </summary>
        /// <param name="log_entry"></param>
        /// <datemodified>4/10/2012</datemodified>
        public void LogString(string log_entry)
        {
            // Logging silently does nothing when no writable stream exists, such as after Close or
            // in read mode.
            if (_LogStream == null || !_LogStream.CanWrite)
                return;

            // Determine if code has been running for greater than overflow value and write timestamp 0.
            DateTime now = DateTime.Now;

            // Calculate delta time in mS.
            TimeSpan delta_time = now - _CheckpointTime;

            UInt16 dt;

            // Deltas from 65535 ms up would not fit in UInt16. For example, 70000 ms since the
            // last checkpoint writes a new checkpoint and stores dt 0. So does a clock set back.
            if (delta_time.TotalMilliseconds >= Convert.ToDouble(UInt16.MaxValue) || delta_time.TotalMilliseconds < 0)
            {
                WriteCheckpoint(now);
                dt = 0;
            }
            else
            {
                // Convert rounds the fractional milliseconds. A value of 65534.6 rounds to 65535,
                // which still fits.
                dt = Convert.ToUInt16(delta_time.TotalMilliseconds);
            }

            // The string is stored as ASCII. Characters outside that range come back differently
            // when parsed.
            LoggedString ls = new LoggedString(dt, log_entry);
            byte[] buffer = ls.Raw;
            _LogStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Pushes raw byte data to log file stream.
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="value"></param>
        /// <datemodified>10/30/12</datemodified>
        public void LogByte(TokenTag tag, byte value)
        {
            if (_LogStream == null || !_LogStream.CanWrite)
                return;

            // Determine if code has been running for greater than overflow value and write timestamp 0.
            DateTime now = DateTime.Now;

            // Calculate delta time in mS.
            TimeSpan delta_time = now - _CheckpointTime;

            UInt16 dt;

            // This is the same rollover rule as LogString. Both methods share _CheckpointTime, so
            // strings and bytes use one time base.
            if (delta_time.TotalMilliseconds >= Convert.ToDouble(UInt16.MaxValue) || delta_time.TotalMilliseconds < 0)
            {
                WriteCheckpoint(now);
                dt = 0;
            }
            else
            {
                dt = Convert.ToUInt16(delta_time.TotalMilliseconds);
            }

            // The tag is written as given, and the parser accepts only SendByte or ReceiveByte
            // here.
            LoggedByte lb = new LoggedByte(tag, dt, value);
            byte[] buffer = lb.Raw;
            _LogStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Closes stream and file. Stream does not have to be closed to write to disk, calling code can use
        /// the Flush method.
        /// </summary>
        /// <datemodified>9/12/2012</datemodified>
        public void Close()
        {
            // CanWrite is false once the stream is closed, so a second Close or Dispose does
            // nothing.
            if (_LogStream != null && _LogStream.CanWrite)
            {
                _LogStream.Flush();
                _LogStream.Close();
            }
        }

        /// <summary>
        /// Flushes contents of memory to disk.
        /// </summary>
        /// <datemodified>11/1/12</datemodified>
        public void Flush()
        {
            // Flush does not check CanWrite, so calling it after Close reaches a closed stream.
            if (_LogStream != null)
                _LogStream.Flush();
        }

        /// <summary>
        /// Closes writing stream, not applicable to reading stream.
        /// </summary>
        /// <datemodified>9/12/2012</datemodified>
        public void Dispose()
        {
            this.Close();
        }



        #endregion // " Procedures and functions "

    }  // Class ByteStreamLogger

} // Namespace SolveRel.Communications.RALBERENModem
