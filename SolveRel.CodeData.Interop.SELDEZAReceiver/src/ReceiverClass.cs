/*
 * Declares the creatable COM class for the receiver component. Its methods and events have no
 * managed body; the runtime routes them to the COM object created from the class GUID. Its five
 * methods carry the same dispatch ids as IReceiver.
 */
namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System;
    using System.Security.Permissions;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("SolveRel.CodeData.Interop.SELDEZAReceiver._IReceiverEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("9FC34171-5021-449E-89D0-7C28B9773447")]
    public class ReceiverClass : IReceiver, Receiver, _IReceiverEvents_Event {
        [DispId(1)]
        public extern virtual int StartReceiver([In] int nPort, [In] int nBps, [In] int nLogging, [In] int lHWnd);

        [DispId(2)]
        public extern virtual int StopReceiver([In] int nInterrupt);

        [DispId(3)]
        public extern virtual int GetNextFile();

        [DispId(4)]
        public extern virtual void CancelTransfer();

        [DispId(8)]
        public extern virtual int ReceiveFile([In] int port, [In] int baud, [In][MarshalAs(UnmanagedType.BStr)] string directory);
        /// <summary>
        /// Adding or removing a handler on these events subscribes through the connection point of
        /// the source interface named in ComSourceInterfaces, whose string lists that name
        /// double-null terminated.
        /// </summary>
        public extern virtual event _IReceiverEvents_ErrorEventHandler Error;
        public extern virtual event _IReceiverEvents_FatalErrorEventHandler FatalError;
        public extern virtual event _IReceiverEvents_StatusUpdateEventHandler StatusUpdate;
        public extern virtual event _IReceiverEvents_ReceiveCompleteEventHandler ReceiveComplete;
    }
}
