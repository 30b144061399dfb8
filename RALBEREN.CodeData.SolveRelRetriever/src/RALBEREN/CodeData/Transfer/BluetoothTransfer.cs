using System;
using System.IO;
using System.Linq;
using RALBEREN.CodeData.Resource;
using RALBEREN.CodeData.Utils;
using SolveRel.CodeData.Interop.SELDEZAReceiver;
using SolveRel.Communications.RALBERENModem;

namespace RALBEREN.CodeData.Transfer
{
    /// <summary>
    /// One file from a device over serial port COM&lt;Port&gt;, through the modem receiver's
    /// IReceiver (the managed one: there is no COM here).
    /// </summary>
    public sealed class BluetoothTransfer : IBluetoothTransfer
    {
        private readonly IReceiver receiver;

        public BluetoothTransfer()
        {
            var modem = new ManagedReceiver();
            modem.StatusUpdate += (received, size) => Progress?.Invoke(size > 0 ? (int)(100L * received / size) : 0);
            receiver = modem;
        }

        public event ProgressHandler Progress;
        public int Port { get; set; }
        public int Baud { get; set; }

        /// <summary>Receives one file and puts it at path, replacing what is there.</summary>
        public void Read(string path)
        {
            string folder = Directory.CreateDirectory(Path.Combine(SafeFileOperations.DefaultTempFolder, Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                int result = receiver.ReceiveFile(Port, Baud, folder);
                string received = Directory.GetFiles(folder).FirstOrDefault();
                if (result != 0 || received == null)
                    throw new IOException(string.Format("{0} ({1})", Resources.BluetoothTransferError, result));
                File.Copy(received, path, true);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        public void CancelRead()
        {
            receiver.CancelTransfer();
        }
    }
}
