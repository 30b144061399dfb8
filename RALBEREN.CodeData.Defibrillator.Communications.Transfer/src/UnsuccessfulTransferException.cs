using System;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer
{
    /// <summary>
    /// Custom exception for use when a transfer is not successful.
    /// </summary>
    public class UnsuccessfulTransferException : Exception {
        /// <summary>
        /// Constructs a new UnsuccessfulTransferException with the specified message.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        public UnsuccessfulTransferException(string message) : base(message)
        {
        }

        /// <summary>
        /// Constructs a new UnsuccessfulTransferException that encompasses another exception.
        /// </summary>
        /// <param name="message">The message describing this exception.</param>
        /// <param name="exception">The exception that was thrown during the transfer.</param>
        public UnsuccessfulTransferException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
