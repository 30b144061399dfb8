// Stand-in for AppModule.NamedPipes, a Win32 named-pipe client library that cannot be had here.
// Only the members ZenreZa calls, over System.IO.Pipes (under Mono a named pipe is a Unix socket).
// Win32 error codes are kept: 6 (bad handle) for a pipe that never connected, 232 (pipe closing)
// for a server that has gone away.
using System;
using System.IO;
using System.IO.Pipes;

namespace AppModule.NamedPipes
{
    public class PipeHandle
    {
        internal Stream Stream;
    }

    public class NamedPipeIOException : IOException
    {
        public NamedPipeIOException(string message, int errorCode) : base(message)
        {
            ErrorCode = errorCode;
        }

        public int ErrorCode { get; private set; }
    }

    public static class NamedPipeWrapper
    {
        private const int ERROR_INVALID_HANDLE = 6;
        private const int ERROR_NO_DATA = 232;
        private const int CONNECT_TIMEOUT_MILLISECONDS = 2000;

        /// <summary>Connects to a pipe server; never null, never throws. A failed connect gives a handle whose writes throw.</summary>
        public static PipeHandle ConnectToPipe(string pipeName)
        {
            PipeHandle handle = new PipeHandle();
            try
            {
                NamedPipeClientStream stream = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
                stream.Connect(CONNECT_TIMEOUT_MILLISECONDS);
                handle.Stream = stream;
            }
            catch (Exception)
            {
            }
            return handle;
        }

        public static void WriteBytes(PipeHandle handle, byte[] bytes)
        {
            Use(handle, stream => stream.Write(bytes, 0, bytes.Length));
        }

        public static void Flush(PipeHandle handle)
        {
            Use(handle, stream => stream.Flush());
        }

        public static void Close(PipeHandle handle)
        {
            Stream stream = handle.Stream;
            handle.Stream = null;
            if (stream != null)
                stream.Dispose();
        }

        private static void Use(PipeHandle handle, Action<Stream> action)
        {
            Stream stream = handle.Stream;
            if (stream == null)
                throw new NamedPipeIOException("The pipe handle is not valid.", ERROR_INVALID_HANDLE);
            try
            {
                action(stream);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                throw new NamedPipeIOException(e.Message, ERROR_NO_DATA);
            }
        }
    }
}
