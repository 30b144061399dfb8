/*
 * Acts as the COM sink the receiver component calls back on. Each instance holds one cookie and up
 * to four delegates, and each callback forwards its two integers to the matching delegate when one
 * is set.
 */
namespace SolveRel.CodeData.Interop.SELDEZAReceiver {
    using System.Runtime.InteropServices;

    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IReceiverEvents_SinkHelper : _IReceiverEvents {
        /// <summary>
        /// The provider fills only one of these four per sink, so each sink forwards just one event
        /// kind and ignores the other three.
        /// </summary>
        public _IReceiverEvents_ErrorEventHandler m_ErrorDelegate;

        public _IReceiverEvents_FatalErrorEventHandler m_FatalErrorDelegate;

        public _IReceiverEvents_StatusUpdateEventHandler m_StatusUpdateDelegate;

        public _IReceiverEvents_ReceiveCompleteEventHandler m_ReceiveCompleteDelegate;

        /// <summary>
        /// Cookie returned by Advise; the remove methods pass it to Unadvise to end this sink's
        /// subscription.
        /// </summary>
        public int m_dwCookie;

        public void Error(int wParam, int lParam) {
            if (m_ErrorDelegate != null) {
                m_ErrorDelegate(wParam, lParam);
                return;
            }
        }

        public void FatalError(int wParam, int lParam) {
            if (m_FatalErrorDelegate != null) {
                m_FatalErrorDelegate(wParam, lParam);
                return;
            }
        }

        public void StatusUpdate(int wParam, int lParam) {
            if (m_StatusUpdateDelegate != null) {
                m_StatusUpdateDelegate(wParam, lParam);
                return;
            }
        }

        public void ReceiveComplete(int wParam, int lParam) {
            if (m_ReceiveCompleteDelegate != null) {
                m_ReceiveCompleteDelegate(wParam, lParam);
                return;
            }
        }

        /// <summary>
        /// Internal, so only this assembly creates sinks; the assignments match the field defaults.
        /// </summary>
        internal _IReceiverEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_ErrorDelegate = null;
            this.m_FatalErrorDelegate = null;
            this.m_StatusUpdateDelegate = null;
            this.m_ReceiveCompleteDelegate = null;
        }
    }
}
