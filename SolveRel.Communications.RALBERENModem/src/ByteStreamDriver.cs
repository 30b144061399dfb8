using System;

namespace SolveRel.Communications.RALBERENModem
{
    /// <summary>
    /// Implementation of an abstract base class providing an interface for specific low-level communication drivers
    /// that manipulate streams of unstructure data. Operates in master/slave fashion. Master can send or receive bytes
    /// at will but the slave will only respond to master actions.
    /// </summary>
    /// <datemodified>2013-04-27</datemodified>
    public abstract class ByteStreamDriver
    {
        #region " Enumerations, Delegates, and Fields "

        /// <summary>
        /// Defines the event of receiving a byte.
        /// </summary>
        /// <param name="received_byte"></param>
        /// <datemodified>2013-04-27</datemodified>
        public delegate void DataReceivedHandler(byte received_byte);

        /// <summary>
        /// Defines the event of sending a byte.
        /// </summary>
        /// <param name="sent_byte"></param>
        /// <datemodified>2013-04-27</datemodified>
        public delegate void DataSentHandler(byte sent_byte);

        /// <summary>
        /// Values returned by errors in serial communication. Not all are applicable to this driver.
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        public enum ErrorCode : byte
        {
            /// <summary>
            /// No error
            /// </summary>
            None = 0,
            /// <summary>
            /// Unknown error.
            /// </summary>
            UnknownError = 1,
            /// <summary>
            /// Frame error
            /// </summary>
            FrameError = 2,
            /// <summary>
            /// Overrun error
            /// </summary>
            BufferOverrun = 3,
            /// <summary>
            /// Receive overrun error
            /// </summary>
            ReceiveBufferOverrun = 4,
            /// <summary>
            /// Parity error
            /// </summary>
            ReceiveParityError = 5,
            /// <summary>
            /// Send overrun error
            /// </summary>
            SendBufferOverrun = 6,
            /// <summary>
            /// The driver could not be configured or opened.
            /// </summary>
            BadConfiguration = 7
        }

        /// <summary>
        /// Defines the event that an error has occurred while receiving or transmitting bytes.
        /// </summary>
        /// <param name="error">Error code</param>
        /// <datemodified>2013-04-27</datemodified>
        public delegate void ErrorHandler(ErrorCode error);

        #endregion "Enumerations, Delegates, and Fields"

        /// <summary>
        /// Default constructor. 
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        protected ByteStreamDriver()
        {
        }


        /// <summary>
        /// State of the comms driver. True if started and running, false otherwise.
        /// </summary>
        protected bool _Run = false;

        /// <summary>
        /// Event called when a byte is successfully received.
        /// </summary>
        /// <datamodified>2013-04-27</datamodified>
        public abstract event DataReceivedHandler DataReceived;

        /// <summary>
        /// Event called when data has been transmitted.
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        public abstract event DataSentHandler DataSent;

        /// <summary>
        /// Event called when an error occurs. <see cref="ErrorCode"/> for possible error values.
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        public abstract event ErrorHandler ErrorEvent;

        /// <summary>
        /// Sets or returns the run state of the driver.
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        public abstract bool Run { get; set; }

        /// <summary>
        /// Immediately attempts to transmit a byte of data.
        /// </summary>
        /// <param name="send_byte">Byte to transmit.</param>
        /// <datemodified>2013-04-27</datemodified>
        public abstract void TransmitByte(byte send_byte);

        /// <summary>
        /// Immediately attempts to transmit an array of bytes. All or no bytes transmitted.
        /// </summary>
        /// <param name="send_bytes"></param>
        /// <datemodified>2013-04-27</datemodified>
        public abstract void TransmitBytes(byte[] send_bytes);


        /// <summary>
        /// Closes any open connections on the driver. Intended to be called by forms.
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        public abstract void Close();

        /// <summary>
        /// Flushes any data held by the driver.
        /// </summary>
        /// <datemodified>2013-04-27</datemodified>
        public abstract void Flush();

    }  // Class ByteStreamDriver

}  // Namespace SolveRel.Communications.RALBERENModem
