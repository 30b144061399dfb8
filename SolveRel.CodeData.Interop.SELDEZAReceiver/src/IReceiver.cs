/*
 * Declares the dual COM interface of the receiver component: managed callers use it to start and
 * stop reception, fetch the next file, cancel a transfer or receive into a directory.
 */
namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FDual)]
    [Guid("8DA418EC-3CFA-4021-A7D1-E5337D2F1459")]
    public interface IReceiver {
        /// <summary>
        /// Without PreserveSig, a failing HRESULT from the component surfaces as an exception and
        /// the int is the method's retval.
        /// </summary>
        [DispId(1)]
        int StartReceiver([In] int nPort, [In] int nBps, [In] int nLogging, [In] int lHWnd);

        [DispId(2)]
        int StopReceiver([In] int nInterrupt);

        [DispId(3)]
        int GetNextFile();

        [DispId(4)]
        void CancelTransfer();

        [DispId(8)]
        int ReceiveFile([In] int port, [In] int baud, [In][MarshalAs(UnmanagedType.BStr)] string directory);
    }
}
