/*
 * Opens a TCP listener on the local IPv4 address and forwards every byte received on an accepted
 * connection to a given socket. The constructor reserves a port in a shared static list, binds the
 * listener and starts an asynchronous accept. Each accepted connection replaces the previous data
 * socket and starts a receive loop that copies each chunk to the piped socket and re-arms itself.
 * Dispose returns the port to the list and closes the listener and the data socket.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers
{
    internal class TCPHelper : IDisposable
    {
        /// <summary>
        /// Candidate ports run from 60100 through 61099, 1000 in all.
        /// </summary>
        private readonly int[] _freeTcpPorts = Enumerable.Range(60100, 1000).ToArray();

        /// <summary>
        /// Static, so port reservations are shared by all instances; Dispose releases the port.
        /// </summary>
        private static List<int> UsedTcpPorts = new List<int>();

        /// <summary>
        /// One receive buffer is shared by every receive on this instance.
        /// </summary>
        private readonly byte[] _buffer = new byte[1024];
        private Socket _listener;

        private readonly Socket _pipedSocket;

        public TCPHelper(Socket pipedSocket)
        {
            try
            {
                // Takes the lowest unreserved port. When all 1000 are reserved, First throws, and
                // the catch below leaves the helper without a listener.
                int nextFreePort = _freeTcpPorts.Except(UsedTcpPorts).First();
                UsedTcpPorts.Add(nextFreePort);
                _pipedSocket = pipedSocket;
                ListeningPoint = new IPEndPoint(IPAddress.Parse(IpAddressHelper.GetLocalIPAddress()), nextFreePort);
                StartListening();
            }
            catch
            {
                // cannot find free ports to open
            }
        }

        public Socket TcpDataSocket { get; private set; }

        public IPEndPoint ListeningPoint { get; private set; }

        public void Dispose()
        {
            if (ListeningPoint != null)
            {
                UsedTcpPorts.Remove(ListeningPoint.Port);
            }

            if (_listener != null)
            {
                _listener.Close();
                _listener = null;
            }

            if (TcpDataSocket != null)
            {
                TcpDataSocket.Close();
                TcpDataSocket = null;
            }
        }

        private void StartListening()
        {
            if (_listener != null)
            {
                _listener.Close();
            }

            _listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            _listener.Bind(ListeningPoint);
            _listener.Listen(1);
            // The backlog is one; accepting runs asynchronously through AcceptCallback.
            _listener.BeginAccept(AcceptCallback, _listener);
        }

        private void AcceptCallback(IAsyncResult result)
        {
            //make sure that this callback is from our socket object _listener, it will be null if .Dispose()
            //called above. EndAccept will still get an ObjectDispose exception if the null check is removed
            if (result.AsyncState != _listener && _listener == null)
            {
                return;
            }

            // Only one data connection is kept: a new accept closes the earlier one.
            if (TcpDataSocket != null) { TcpDataSocket.Close(); }

            try
            {
                TcpDataSocket = _listener.EndAccept(result);
                TcpDataSocket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, ReceiveCallback, TcpDataSocket);
                // Re-arms accepting so that a later connection can replace this one.
                _listener.BeginAccept(AcceptCallback, _listener);

            }
            catch (ObjectDisposedException ex)
            {

            }
            catch (NullReferenceException ex)
            {

            }
        }

        private void ReceiveCallback(IAsyncResult result)
        {
            var socket = result.AsyncState as Socket;
            if (socket == null) return;
            try
            {

                var receivedBytes = socket.EndReceive(result);

                // Zero bytes means the remote side closed, which ends the receive loop.
                if (socket.Connected && receivedBytes > 0)
                {
                    // Copies out the received bytes before the shared buffer is reused by the next
                    // receive.
                    byte[] dataReceived = new byte[receivedBytes];
                    Array.Copy(_buffer, 0, dataReceived, 0, dataReceived.Length);

                    try
                    {
                        // Send failures are ignored so the receive loop keeps running.
                        _pipedSocket.Send(dataReceived);
                    }
                    catch
                    {

                    }

                    //get the next bit of data
                    socket.BeginReceive(_buffer, 0, _buffer.Length, SocketFlags.None, ReceiveCallback, TcpDataSocket);
                }
            }
            catch (ObjectDisposedException)
            {

            }
        }
    }
}
