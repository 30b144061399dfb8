/*
 * Completes the provider of the receiver's COM events. Each of the four _IReceiverEvents_Event
 * events passes its add and remove on to the provider's add_ and remove_ methods. The finalizer
 * tears the connection down through Cleanup. Cleanup works under a lock on the provider: it
 * unadvises each sink helper by its cookie, releases the connection point and, in finally, clears
 * both fields.
 */
namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System;
    using System.Runtime.InteropServices;

    internal sealed partial class _IReceiverEvents_EventProvider {
        event _IReceiverEvents_ErrorEventHandler _IReceiverEvents_Event.Error {
            add { add_Error(value); }
            remove { remove_Error(value); }
        }

        event _IReceiverEvents_FatalErrorEventHandler _IReceiverEvents_Event.FatalError {
            add { add_FatalError(value); }
            remove { remove_FatalError(value); }
        }

        event _IReceiverEvents_StatusUpdateEventHandler _IReceiverEvents_Event.StatusUpdate {
            add { add_StatusUpdate(value); }
            remove { remove_StatusUpdate(value); }
        }

        event _IReceiverEvents_ReceiveCompleteEventHandler _IReceiverEvents_Event.ReceiveComplete {
            add { add_ReceiveComplete(value); }
            remove { remove_ReceiveComplete(value); }
        }

        ~_IReceiverEvents_EventProvider() {
            Cleanup();
        }

        /// <summary>
        /// Unadvises every sink and releases the connection point. Errors are ignored: the native
        /// object may already be gone.
        /// </summary>
        private void Cleanup() {
            lock (this) {
                try {
                    // Once finally has cleared the fields, a later call returns here, so Cleanup
                    // can run more than once, for example from the finalizer after an earlier
                    // call.
                    if (m_ConnectionPoint == null)
                        return;
                    foreach (_IReceiverEvents_SinkHelper sinkHelper in m_aEventSinkHelpers)
                        m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                    Marshal.ReleaseComObject(m_ConnectionPoint);
                }
                catch (Exception) {
                }
                finally {
                    m_ConnectionPoint = null;
                    m_aEventSinkHelpers = null;
                }
            }
        }
    }
}
