namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The managed events of _IReceiverEvents. A COM object's events are reached through
    /// _IReceiverEvents_EventProvider, which advises a sink on the object's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IReceiverEvents), typeof(_IReceiverEvents_EventProvider))]
    [ComVisible(false)]
    public interface _IReceiverEvents_Event {
        event _IReceiverEvents_ErrorEventHandler Error;
        event _IReceiverEvents_FatalErrorEventHandler FatalError;
        event _IReceiverEvents_StatusUpdateEventHandler StatusUpdate;
        event _IReceiverEvents_ReceiveCompleteEventHandler ReceiveComplete;
    }

    /// <summary>
    /// The coclass interface of the receiver: its methods and its events.
    /// </summary>
    [ComImport]
    [Guid("8DA418EC-3CFA-4021-A7D1-E5337D2F1459")]
    [CoClass(typeof(ReceiverClass))]
    public interface Receiver : IReceiver, _IReceiverEvents_Event {
    }
}
