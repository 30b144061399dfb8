using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO.Ports;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SolveRel.Communications.RALBERENModem
{
    public class SerialPortDriver : ByteStreamDriver
    {
        #region " Fields, delegates, handlers, captions, and enumerations "

        /// <summary>
        /// Pointer to the <see cref="System.IO.Ports.SerialPort"/> class, restructured to comply with the ByteStreamDriver interface.
        /// </summary>
        private SerialPort _Port = null;
        /// <summary>
        /// Whether the port must be reopened after it has been reset with new settings.
        /// </summary>
        private bool _Reopen = false;
        /// <summary>
        /// Storage for incoming byte blocks waiting to be passed to the handler.
        /// </summary>
        private Queue<byte[]> _ReadBufs;
        /// <summary>
        /// Background thread for immediate servicing of data.
        /// </summary>
        private Thread _ReadNotifierThread;
        /// <summary>
        /// Shutdown flag for <see cref="_ReadNotifierThread"/>.
        /// </summary>
        private volatile bool _AbortNotifierThread;

        /// <summary>
        /// Event called for each byte received by the port.
        /// </summary>
        /// <datemodified>9-6-2011</datemodified>
        public override event DataReceivedHandler DataReceived;

        /// <summary>
        /// Event called for each byte sent by the port.
        /// </summary>
        /// <datemodified>9-6-2011</datemodified>
        public override event DataSentHandler DataSent;

        /// <summary>
        /// Defines the delegate that gets called on any Error received from Port object.
        /// </summary>
        /// <datemodified>9-6-2011</datemodified>
        public override event ErrorHandler ErrorEvent;

        /// <summary>
        /// Cached parity setting of the port.
        /// </summary>
        private DriverParity _Parity;

        /// <summary>
        /// Defines the event handler for a change of the port parameters.
        /// </summary>
        public delegate void PortParametersChangedHandler();

        /// <summary>
        /// Event called when the port parameters change.
        /// </summary>
        /// <datemodified>9/6/2011</datemodified>
        public event PortParametersChangedHandler PortParametersChanged;

        #endregion // " Fields, delegates, handlers, captions, and enumerations "

        #region " Properties and basic attributes "


        /// <summary>
        /// Port Connection state.
        /// </summary>
        public override bool Run
        {
            // This returns the requested state, not whether the port actually opened.
            get
            {
                return this._Run;
            }
            set
            {
                // The flag is stored before the open is attempted, so it stays true even when all
                // attempts fail.
                this._Run = value;
                if (this._Run)
                {
                    if (this._Port != null)
                    {
                        if (this._Port.IsOpen)
                        {
                            // An already open port is rebuilt from the cached settings, opened
                            // again, and a new notifier thread is started.
                            this._Reopen = true;
                            this.ResetPort();
                            this.ResetReadNotifierThread();
                        }
                        else
                        {
                            // Opening is tried up to 6 times with 1 second between attempts. This
                            // setter can block the caller for about 5 seconds.
                            for (int i = 0; i < 6; i++)
                            {
                                // Try to open the port and keep trying in case it is busy.
                                try
                                {
                                    this._Port.Open();
                                    break;
                                }
                                catch (Exception)
                                {
                                    // Give up after the sixth attempt.
                                    if (i >= 5)
                                    {
                                        // A failure is reported through ErrorEvent when there is a
                                        // subscriber. With no subscriber, the open exception is
                                        // rethrown to the caller.
                                        if (this.ErrorEvent != null)
                                            this.ErrorEvent(ErrorCode.BadConfiguration);
                                        else
                                            throw;

                                        // break from for loop.
                                        break;
                                    }
                                    else
                                    {
                                        // wait before the next attempt.
                                        Thread.Sleep(1000);
                                    }
                                }
                            } // For loop
                        } // else	
                    } // if (this._Port != null)

                } // if (this._Run)
                else
                {
                    // Stopping comms.
                    if (this._Port != null)
                        this._Port.Close();
                }
            }
        }  // Property Run

        /// <summary>
        /// Gets or sets the port's communications port name.
        /// </summary>
        /// <datemodified>9-6-2011</datemodified>
        public string PortName
        {
            get
            {
                // This reads the live port, which ResetPort rebuilds from _PortName, so the two
                // match after any setter call.
                return this._Port.PortName;
            }
            set
            {
                this.SetPortName(value);
            }

        }  // Property PortName

        /// <summary>
        /// Gets or sets the BaudRate to <c>Integer</c>.
        /// </summary>
        /// <param name="value"><c>integer</c>-valued BaudRate setting in Hz.</param>
        /// <returns></returns>
        /// <datemodified>9-6-2011</datemodified>
        public int BaudRate
        {
            get
            {
                return this._Port.BaudRate;
            }
            set
            {
                this.SetBaudRate(value);
            }

        }  // Property Baud_Rate

        /// <summary>
        /// Gets or sets the DataBits per message to <c>Integer</c>.
        /// </summary>
        /// <param name="value">integer valued bits per message (default=8).</param>
        /// <returns></returns>
        /// <datemodified>9-6-2011</datemodified>
        public int DataBits
        {
            get
            {
                return this._Port.DataBits;
            }
            set
            {
                this.SetDataBits(value);
            }
        }  // Property Data_Bits

        /// <summary>
        /// Gets or sets the Parity setting of the driver.
        /// </summary>
        /// <param name="value">Parity value. Valid values are None, Even, Odd, Mark and Space.</param>
        /// <returns></returns>
        /// <datemodified>9-6-2011</datemodified>
        public DriverParity Parity
        {
            get
            {
                return this.FromParity(this._Port.Parity);
            }
            set
            {
                this.SetParity(value);
            }

        }  // Property Parity

        /// <summary>
        /// Gets or sets the number of stop bits. Returns -1 for an unknown setting.
        /// </summary>
        public float StopBits
        {

            get
            {
                switch (this._Port.StopBits)
                {
                    case System.IO.Ports.StopBits.None:
                        return 0;
                    case System.IO.Ports.StopBits.One:
                        return 1;
                    case System.IO.Ports.StopBits.OnePointFive:
                        return 1.5f;
                    case System.IO.Ports.StopBits.Two:
                        return 2;
                    default:
                        return -1;
                }
            }
            set
            {
                // Values round into bands: up to 1.4 gives One, since SerialPort refuses None, up
                // to 1.9 gives OnePointFive, and above 1.9 gives Two. For example, 1.5 maps to
                // OnePointFive.
                if (value <= .9f)
                    this.SetStopBits(System.IO.Ports.StopBits.One);
                else if (value > .9f && value <= 1.4f)
                    this.SetStopBits(System.IO.Ports.StopBits.One);
                else if (value > 1.4f && value <= 1.9f)
                    this.SetStopBits(System.IO.Ports.StopBits.OnePointFive);
                else if (value > 1.9f)
                    this.SetStopBits(System.IO.Ports.StopBits.Two);
                else
                    this.SetStopBits(System.IO.Ports.StopBits.One);
            }

        }  // Property StopBits

        /// <summary>
        /// Port name in windows OS name format. Default COM3.
        /// </summary>
        private string _PortName = "COM3";

        /// <summary>
        /// Baud rate property value. Default is 38400 Baud.
        /// </summary>
        private int _BaudRate = 38400;

        /// <summary>
        /// Data bits setting used when the port is reset. Default is 8.
        /// </summary>
        private int _DataBits = 8;

        /// <summary>
        /// Tells the Port object to use 1 stop bit.
        /// </summary>
        private StopBits _StopBits = System.IO.Ports.StopBits.One;

        #endregion // " Properties "

        #region " Event Handlers and Constructor "

        /// <summary>
        /// Default constructor sets up error and pin change handlers, starts the read notifier thread and
        /// configures DTR, Handshaking, RTS and the read buffer size.
        /// </summary>
        /// <datemodified>9/6/2011</datemodified>
        public SerialPortDriver()
        {
            // The queue must exist before the notifier thread starts, because the thread reads it
            // right away.
            this._ReadBufs = new Queue<byte[]>();
            // The thread starts before _Port exists. Until then PollPortForReceive sees a null
            // port and returns.
            this.ResetReadNotifierThread();

            this._Port = new SerialPort();
            this._Port.ErrorReceived += this.Port_ErrorReceived;
            this._Port.PinChanged += this.Port_PinChanged;

            this._Port.RtsEnable = true; // needed for some devices to work at all.
            this._Port.DtrEnable = true;
            this._Port.Handshake = Handshake.None; // needed for some devices to work at all.

            // This setting is copied from the old port by every ResetPort, so it survives
            // reconfiguration.
            this._Port.ReadBufferSize = 1000000;

        }

        /// <summary>
        /// Starts the read notifier thread. If one exists, signals it to stop and starts a new one.
        /// </summary>
        /// <datemodified>9-6-2011</datemodified>
        private void ResetReadNotifierThread()
        {
            // initialize it.
            if (this._ReadNotifierThread == null)
            {
                this._ReadNotifierThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.ReadNotifierThread));
                this._ReadNotifierThread.Name = "ReadNotifierThread";
                this._ReadNotifierThread.IsBackground = true;
                this._AbortNotifierThread = false;
                this._ReadNotifierThread.Start();
            }
            else
            {
                // This only signals the old thread and waits 500 ms. The old thread is not joined,
                // so it may still be running when the new one starts.
                this._AbortNotifierThread = true;

                // give the old thread time to stop
                System.Threading.Thread.Sleep(500);

                this._ReadNotifierThread = null;

                // start a new thread.
                this.ResetReadNotifierThread();
            }
        }

        /// <summary>
        /// Threaded polling loop that waits for messages to arrive and passes each received byte to the handler.
        /// Poll interval is 1 millisecond.
        /// </summary>
        /// <datemodified>18-12-2006</datemodified>
        private void ReadNotifierThread()
        {
            // Received bytes are raised on this background thread, not the UI thread, so
            // DataReceived handlers must marshal to the UI themselves.
            while (!this._AbortNotifierThread)
            {
                this.PollPortForReceive();

                // transfer a whole port capture to the hostside
                while (this._ReadBufs.Count > 0)
                {
                    byte[] s = this._ReadBufs.Dequeue();
                    // When no handler is subscribed, dequeued bytes are dropped, not kept.
                    if (s != null && this.DataReceived != null)
                        foreach (byte c in s)
                            this.DataReceived(c);
                }

                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Interrogates <see cref="System.IO.Ports.SerialPort"/> and captures the bytes waiting into the buffer queue.
        /// </summary>
        /// <datemodified>9/6/2011</datemodified>
        private void PollPortForReceive()
        {
            byte[] Tempbuf = null;
            //try reading any data that is available in the serial port buffer
            if (this._Port != null && this._Port.IsOpen)
            {
                try
                {
                    int q;

                    // The port is locked so that the count and the read match, and so a read
                    // cannot interleave with TransmitBytes.
                    lock (this._Port)
                    {
                        q = this._Port.BytesToRead;

                        if (q < 1)
                            return;

                        Tempbuf = new byte[q];
                        // Read may give fewer than q bytes; only those are delivered.
                        int read = this._Port.Read(Tempbuf, 0, q);
                        if (read < q)
                            Array.Resize(ref Tempbuf, read);
                    }

                    //  Put the bytes to be processed into the buffer cache.
                    this._ReadBufs.Enqueue(Tempbuf);

                }
                catch (Exception)
                {
                    // Nothing to do.
                    return;
                }
            }
        }

        /// <summary>
        /// Translates a serial port error into a driver error code and raises <see cref="ErrorEvent"/>.
        /// </summary>
        /// <param name="e"></param>
        /// <datemodified>9-6-2011</datemodified>
        private void Port_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // SerialPort raises this event on its own thread pool thread, so ErrorEvent handlers
            // run on that thread as well.
            if (this.ErrorEvent != null)
            {
                ByteStreamDriver.ErrorCode c;

                switch (e.EventType)
                {
                    case SerialError.Frame:
                        c = ByteStreamDriver.ErrorCode.FrameError;
                        break;
                    case SerialError.Overrun:
                        c = ByteStreamDriver.ErrorCode.BufferOverrun;
                        break;
                    case SerialError.RXOver:
                        c = ByteStreamDriver.ErrorCode.ReceiveBufferOverrun;
                        break;
                    case SerialError.RXParity:
                        c = ByteStreamDriver.ErrorCode.ReceiveParityError;
                        break;
                    case SerialError.TXFull:
                        c = ByteStreamDriver.ErrorCode.SendBufferOverrun;
                        break;
                    default:
                        c = ByteStreamDriver.ErrorCode.UnknownError;
                        break;
                }

                this.ErrorEvent(c);
            }
        }

        /// <summary>
        /// Occurs when a port circuit line changes state. Nothing is done about it.
        /// </summary>
        /// <param name="e"></param>
        /// <datemodified>9-6-2011</datemodified>
        private void Port_PinChanged(object sender, SerialPinChangedEventArgs e)
        {
        }

        #endregion // " Event Handlers "

        #region " Utility subroutines "

        /// <summary>
        /// Sets the <see cref="SerialPort"/> baud_rate member to the indicated value. Resets the serial port object.
        /// </summary>
        /// <param name="baud_rate"></param>
        /// <datemodified>9-6-2011</datemodified>
        private void SetBaudRate(int baud_rate)
        {
            // The current open state is captured before ResetPort replaces the port, so an open
            // port is reopened with the new setting.
            this._Reopen = this._Port.IsOpen;
            this._BaudRate = baud_rate;
            this.ResetPort();

            if (this.PortParametersChanged != null)
                this.PortParametersChanged();
        }

        /// <summary>
        /// <see cref="BaudRate"/> for details.
        /// </summary>
        /// <param name="port_name"></param>
        /// <datemodified>25-12-2006</datemodified>
        private void SetPortName(string port_name)
        {
            this._Reopen = this._Port.IsOpen;
            this._PortName = port_name;
            this.ResetPort();

            if (this.PortParametersChanged != null)
                this.PortParametersChanged();
        }

        /// <summary>
        /// <see cref="BaudRate"/>
        /// </summary>
        /// <param name="stop_bits"></param>
        /// <datemodified>25-12-2006</datemodified>
        private void SetStopBits(StopBits stop_bits)
        {
            this._Reopen = this._Port.IsOpen;
            this._StopBits = stop_bits;
            this.ResetPort();

            if (this.PortParametersChanged != null)
                this.PortParametersChanged();
        }

        /// <summary>
        /// <see cref="BaudRate"/>
        /// </summary>
        /// <param name="data_bits"></param>
        /// <datemodified>25-12-2006</datemodified>
        private void SetDataBits(int data_bits)
        {
            this._Reopen = this._Port.IsOpen;
            this._DataBits = data_bits;
            this.ResetPort();

            if (this.PortParametersChanged != null)
                this.PortParametersChanged();
        }

        /// <summary>
        /// <see cref="BaudRate"/>
        /// </summary>
        /// <param name="par"></param>
        /// <datemodified>25-12-2006</datemodified>
        private void SetParity(DriverParity par)
        {
            this._Reopen = this._Port.IsOpen;
            this._Parity = par;
            this.ResetPort();

            if (this.PortParametersChanged != null)
                this.PortParametersChanged();
        }

        /// <summary>
        /// Performs mundane translation of driver enumerator to <see cref="System.IO.Ports.Parity">Port 
        /// Parity</see> object enumerator.
        /// </summary>
        /// <param name="par"> <see cref="DriverParity">Driver Parity</see> value</param>
        /// <returns><see cref="System.IO.Ports.Parity">Port Parity</see> value.</returns>
        /// <datemodified>9-6-2011</datemodified>
        private Parity FromDriverParity(DriverParity par)
        {
            switch (par)
            {
                case DriverParity.None:
                    return System.IO.Ports.Parity.None;
                case DriverParity.Even:
                    return System.IO.Ports.Parity.Even;
                case DriverParity.Odd:
                    return System.IO.Ports.Parity.Odd;
                case DriverParity.Mark:
                    return System.IO.Ports.Parity.Mark;
                case DriverParity.Space:
                    return System.IO.Ports.Parity.Space;
                default:
                    return System.IO.Ports.Parity.None;
            }
        }

        /// <summary>
        /// Performs mundane translation of <see cref="System.IO.Ports.Parity"/> the port parity object r-value to the driver's
        /// <see cref="DriverParity"/> value.
        /// </summary>
        /// <param name="par"></param>
        /// <returns></returns>
        /// <datemodified>9-6-2011</datemodified>
        private DriverParity FromParity(Parity par)
        {
            switch (par)
            {
                case System.IO.Ports.Parity.None:
                    return DriverParity.None;
                case System.IO.Ports.Parity.Even:
                    return DriverParity.Even;
                case System.IO.Ports.Parity.Odd:
                    return DriverParity.Odd;
                case System.IO.Ports.Parity.Mark:
                    return DriverParity.Mark;
                case System.IO.Ports.Parity.Space:
                    return DriverParity.Space;
                default:
                    return DriverParity.None;
            }
        }

        /// <summary>
        /// Resets serial comms port using the cached settings namespace-internal instance fields.
        /// </summary>
        /// <datemodified>25-12-2006</datemodified>
        private void ResetPort()
        {
            if (this._Port != null)
            {
                // The flag is copied because ResetPort clears _Reopen at the end, whether or not
                // the reopen succeeds.
                bool ro = this._Reopen;

                // A new SerialPort is built instead of changing the open one. Settings not cached
                // in fields are copied from the old port.
                SerialPort p = new SerialPort();
                p.BaudRate = this._BaudRate;
                p.DataBits = this._DataBits;
                p.DtrEnable = this._Port.DtrEnable;
                p.Encoding = this._Port.Encoding;
                p.Handshake = this._Port.Handshake;
                p.NewLine = this._Port.NewLine;
                p.Parity = this.FromDriverParity(this._Parity);
                p.PortName = this._PortName;
                p.ReadBufferSize = this._Port.ReadBufferSize;
                p.ReadTimeout = this._Port.ReadTimeout;
                p.RtsEnable = this._Port.RtsEnable;
                p.StopBits = this._StopBits;
                p.WriteBufferSize = this._Port.WriteBufferSize;
                p.WriteTimeout = this._Port.WriteTimeout;

                // Handlers are detached before disposal so that the discarded port cannot raise
                // events into this driver.
                this._Port.ErrorReceived -= this.Port_ErrorReceived;
                this._Port.PinChanged -= this.Port_PinChanged;

                // Flush any remaining bytes.
                if (this._Port.IsOpen)
                {
                    this._Port.BaseStream.Flush();
                    this._Port.Close();
                }
                // Dispose runs whether or not the port was open, so the old port is never reused.
                this._Port.Dispose();

                this._Port = p;
                this._Port.ErrorReceived += this.Port_ErrorReceived;
                this._Port.PinChanged += this.Port_PinChanged;

                if (ro)
                {
                    try
                    {
                        this._Port.Open();
                    }
                    catch (Exception)
                    {
                        // Client can check "Run" flag if needed to update state of system.
                        if (this.ErrorEvent != null)
                            this.ErrorEvent(ErrorCode.BadConfiguration);
                    }
                }
                // This is cleared even when the reopen fails, so a later ResetPort does not retry
                // the open.
                this._Reopen = false;
            }
            else
            {
                this._Port = new SerialPort();
            }
        }  // method ResetPort


        #endregion // " Subroutines "

        #region " Methods and subroutines "

        /// <summary>
        /// Immediately transmits a byte over the open port. If port is closed, then no action is taken. Exceptions
        /// are caught.
        /// </summary>
        /// <param name="send_byte">Byte to transmit.</param>
        /// <datemodified>9-6-2011</datemodified>
        public override void TransmitByte(byte send_byte)
        {
            this.TransmitBytes(new byte[] { send_byte });
        }

        /// <summary>
        /// Immediately attempts to transmit a whole message's worth of bytes.
        /// </summary>
        /// <param name="send_bytes">Bytes to transmit.</param>
        /// <datemodified>25-12-2006</datemodified>
        public override void TransmitBytes(byte[] send_bytes)
        {
            if (this._Port != null)
            {
                // The lock on _Port serializes writes with the polling reads. ResetPort replaces
                // _Port without taking this lock.
                lock (this._Port)
                {
                    try
                    {
                        // Write errors, including writing to a closed port, are ignored. DataSent
                        // still fires for every byte either way, so it reports attempted bytes,
                        // not confirmed ones.
                        this._Port.Write(send_bytes, 0, send_bytes.Length);

                    }
                    catch (Exception)
                    {
                        // Nothing to do.
                    }

                    if (this.DataSent != null)
                    {
                        foreach (byte q in send_bytes)
                        {
                            // This is checked again per byte so that a handler unsubscribing
                            // partway through stops the remaining notifications.
                            if (DataSent != null)
                                this.DataSent(q);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Closes any connections. <see cref="ByteStreamDriver.Close"/>
        /// </summary>
        /// <datemodified>27-4-2012</datemodified>
        public override void Close()
        {
            if (this._Port != null)
            {
                try
                {
                    if (this._Port.IsOpen)
                        this._Port.Close();
                }
                catch (Exception)
                {
                    // nothing to do.
                }
            }

        }

        public override void Flush()
        {
        }

        #endregion // " Methods and subroutines "

        #region " Shared methods "

        /// <summary>
        /// Connects to OS and asks for list of ports that are labelled as serial devices.
        /// </summary>
        /// <returns><c>String Array</c> of port names in standard .NET form</returns>
        /// <datemodified>9-6-2011</datemodified>
        public static string[] EnumeratePorts()
        {
            string[] portNames = SerialPort.GetPortNames();
            List<string> asciiNames = new List<string>();

            foreach (string portName in portNames)
            {
                // Encoding to ASCII and back turns each non-ASCII character into '?'. Those names
                // are then skipped, so only pure-ASCII port names are returned.
                string asciiName = Encoding.ASCII.GetString(Encoding.ASCII.GetBytes(portName));
                // skip names with characters that are not ASCII
                if (!asciiName.Contains("?"))
                    asciiNames.Add(asciiName);
            }

            return asciiNames.ToArray();
        }


        #endregion // " Shared methods "
    }
}
