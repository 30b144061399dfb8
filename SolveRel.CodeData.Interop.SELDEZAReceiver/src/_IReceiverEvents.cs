/*
 * Defines the outgoing event interface the receiver component calls on its subscribers. It also
 * defines one delegate per event with matching parameters, so a sink can pass each callback's two
 * integers straight to managed handlers.
 */
namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// Because it is IDispatch-only, the component invokes sinks by dispatch id, so ids 1 to 4 must
    /// match the component's event numbering.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("E11DD578-2AE7-4B3C-8A07-58D8D053AC66")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IReceiverEvents {
        [DispId(1)]
        void Error([In] int wParam, [In] int lParam);

        [DispId(2)]
        void FatalError([In] int wParam, [In] int lParam);

        [DispId(3)]
        void StatusUpdate([In] int wParam, [In] int lParam);

        [DispId(4)]
        void ReceiveComplete([In] int wParam, [In] int lParam);
    }

    [ComVisible(false)]
    public delegate void _IReceiverEvents_ErrorEventHandler([In] int wParam, [In] int lParam);

    [ComVisible(false)]
    public delegate void _IReceiverEvents_FatalErrorEventHandler([In] int wParam, [In] int lParam);

    [ComVisible(false)]
    public delegate void _IReceiverEvents_StatusUpdateEventHandler([In] int wParam, [In] int lParam);

    [ComVisible(false)]
    public delegate void _IReceiverEvents_ReceiveCompleteEventHandler([In] int wParam, [In] int lParam);
}
