using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using InTheHand.Net;
using InTheHand.Net.Bluetooth;
using InTheHand.Net.Sockets;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Entities;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers;
using RALBEREN.CodeData.Defibrillator.Communications.Transfer.Interfaces;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Clients
{
    /// <summary>
    /// The device's web API over a Bluetooth link. An <see cref="XSeriesWebClient"/> talks HTTP to
    /// a local <see cref="TCPHelper"/>, which pipes each request onto the link; the replies coming
    /// back over the link are copied to the web client's connection.
    /// </summary>
    public class XSeriesBluetoothClient : IDeviceClient
    {
        private readonly BluetoothClient bluetoothClient;
        private readonly TCPHelper tcpHelper;
        private readonly XSeriesWebClient webClient;

        public XSeriesBluetoothClient(string address)
            : this(address, Resources.defaultUsername, Resources.defaultPassword) { }

        public XSeriesBluetoothClient(string address, string username, string password)
        {
            bluetoothClient = new BluetoothClient();
            bluetoothClient.Connect(BluetoothAddress.Parse(address), BluetoothService.SerialPort);
            tcpHelper = new TCPHelper(bluetoothClient.Client);
            webClient = new XSeriesWebClient(tcpHelper.ListeningPoint.ToString(), username, password);
            new Thread(CopyReplies) { IsBackground = true, Name = "XSeriesBluetoothReplies" }.Start();
        }

        public Task<List<XCaseCatalogItem>> GetAvailableCases()
        {
            return webClient.GetAvailableCases();
        }

        public Task<GetFileResponse> GetCase(string caseId)
        {
            return webClient.GetCase(caseId);
        }

        public Task<GetFileResponse> GetCaseAudio(string caseId)
        {
            return webClient.GetCaseAudio(caseId);
        }

        public Task<GetFileResponse> GetNumerics()
        {
            return webClient.GetNumerics();
        }

        /// <summary>Copies what the device sends over the link to the current HTTP connection.</summary>
        private void CopyReplies()
        {
            var buffer = new byte[4096];
            try
            {
                int read;
                while ((read = bluetoothClient.Client.Receive(buffer)) > 0)
                {
                    try
                    {
                        tcpHelper.TcpDataSocket?.Send(buffer, read, SocketFlags.None);
                    }
                    catch (Exception)
                    {
                        // The web client has closed its connection; the next request opens another.
                    }
                }
            }
            catch (Exception)
            {
                // The link is closed.
            }
        }

        public void Dispose()
        {
            tcpHelper.Dispose();
            bluetoothClient.Dispose();
        }
    }
}
